/*
 * Wraps one page of a native render document. The native page is loaded on first use from the
 * document and page index, and text, metadata, sizes, hit tests and element counts are read from
 * it through Module1 calls. Each render method draws into a white GDI+ bitmap by passing a
 * Graphics device context to Module1.agd, and returns null on a nonzero result. RenderCachedBitmap
 * instead keeps the bitmap, Graphics and device context in fields and gives native code a pointer
 * to OnRenderFinished, which releases them and then notifies RenderThumbnailFinished subscribers.
 */
namespace PdfPages {
using RenderLib;
using System;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;

internal class PdfPage : IDisposable {
  
  private object syncRoot;
  private RenderCallback renderCallback;
  private RenderCallback renderFinished;
  private GCHandle renderCallbackHandle;
  private bool renderCompleted;
  private IntPtr hdc;
  private unsafe NativeRender* nativePage;
  private unsafe NativeRenderDocuments.NativeRenderDocument* nativeDocument;
  private string text;
  private Bitmap bitmap;
  private Graphics graphics;
  private bool pageLoaded;
  private int pageIndex;
  
  /// <summary>
  /// When Module1.age returns null, nothing is stored and pageLoaded stays false, so the next
  /// access tries to load again.
  /// </summary>
  private unsafe void EnsureLoaded() {
    if (!pageLoaded) {
      NativeRender* page = Module1.age(nativeDocument, pageIndex);
      if (page != null) {
        nativePage = page;
        pageLoaded = true; }    }  }
  
  private unsafe void EnsureParsed() {
    EnsureLoaded();
    // Module1.afw runs on every call, not only after the first load.
    Module1.afw(nativePage);
  }
  
  /// <summary>
  /// Called by native code when a render started by RenderCachedBitmap ends. On success it releases
  /// the device context and disposes the Graphics; on failure it does the same and drops the bitmap.
  /// graphics is cleared in every case.
  /// </summary>
  private void OnRenderFinished(int page, [ MarshalAs(UnmanagedType.U1) ] bool success) {
    try {
      try {
        if (success) {
          if (graphics != null && bitmap != null) {
            renderCompleted = true;
            if (!hdc.Equals(IntPtr.Zero)) {
              graphics.ReleaseHdc(hdc);
            }
            graphics.Dispose();
            graphics = null;
            hdc = IntPtr.Zero;
          }
        }
        else {
          if (graphics != null) {
            if (!hdc.Equals(IntPtr.Zero)) {
              graphics.ReleaseHdc(hdc);
            }
            graphics.Dispose();
          }
          hdc = IntPtr.Zero;
          bitmap = null; }
        if (renderFinished != null) {
          // Handlers run one by one; one that throws stops the rest, and an ArgumentException from
          // it is caught below.
          Delegate[] handlers = renderFinished.GetInvocationList();
          for (int index = 0; index < handlers.Length; index++) {
            ((RenderCallback) handlers[index]).Invoke(page, success);
          }
        }
      }
      catch (ArgumentException) {
        // An ArgumentException from the release steps or from a handler drops the bitmap.
        bitmap = null;
      }
    }
    finally {
      graphics = null;
    }
  }
  
  private static int ToColorRef(byte red, byte green, byte blue) {
    // Packs the bytes as 0x00BBGGRR: red 0x12, green 0x34 and blue 0x56 give 0x5634, shifted to
    // 0x563400, then 0x563412.
    return ((blue << 8) | green) << 8 | red;
  }
  
  /// <summary>
  /// The page is not loaded here; the first member that calls EnsureLoaded loads it.
  /// </summary>
  internal unsafe PdfPage(NativeRenderDocuments.NativeRenderDocument* document, int index) {
    syncRoot = new object();
    renderCompleted = false;
    hdc = IntPtr.Zero;
    nativePage = null;
    nativeDocument = document;
    bitmap = null;
    pageLoaded = false;
    pageIndex = index;
  }
  
  internal unsafe PdfPage(NativeRenderDocuments.NativeRenderDocument* document, NativeRender* page) {
    syncRoot = new object();
    renderCompleted = false;
    hdc = IntPtr.Zero;
    nativePage = page;
    nativeDocument = document;
    bitmap = null;
    pageLoaded = true;
    // The page is already loaded, so pageIndex is read from it with Module1.afu instead of being
    // passed in.
    pageIndex = Module1.afu(page);
  }
  
  private unsafe void ReleasePage() {
    if (nativePage != null && pageLoaded) {
      Module1.aft(nativePage);
      Module1.delete(nativePage);
      nativePage = null;
    }
  }
  
  public unsafe int ElementCount {
    get {
      EnsureParsed();
      return Module1.acr(nativePage);
    }
  }
  
  public unsafe string GetTextIn(Rectangle area) {
    EnsureLoaded();
    // Edges go to native code as left, top, right, bottom: Rectangle(10, 20, 30, 40) passes 10,
    // 20, 40, 60.
    return new string(Module1.afv(nativePage, area.Left, area.Top, area.Right, area.Bottom));
  }
  
  public unsafe string Metadata {
    get {
      EnsureLoaded();
      sbyte* chars = Module1.acv(nativePage);
      string metadata = new string(chars);
      // The native buffer is deleted only after it has been copied into the managed string.
      Module1.delete(chars);
      return metadata;
    }
  }
  
  public unsafe int Rotation {
    get {
      EnsureLoaded();
      return Module1.acu(nativePage);
    }
  }
  
  public unsafe double WidthPoints {
    get {
      EnsureLoaded();
      return Module1.acs(nativePage);
    }
  }
  
  public unsafe double HeightPoints {
    get {
      EnsureLoaded();
      return Module1.act(nativePage);
    }
  }
  
  public unsafe StreamWriter ContentWriter {
    get {
      EnsureLoaded();
      MemoryStream stream = new MemoryStream();
      // Module1.aco gets the writer's callback pointer, so whatever native code sends through it
      // lands in the MemoryStream. The caller owns the returned writer and must dispose it to free
      // the callback handle.
      CallbackStreams.CallbackStreamWriter writer = new CallbackStreams.CallbackStreamWriter(stream);
      Module1.aco(nativePage, writer.GetCallbackPointer());
      stream.Flush();
      return writer;
    }
  }
  
  public unsafe string Text {
    get {
      EnsureLoaded();
      // Only a non-null result is cached; a null pointer returns an empty string uncached, so the
      // next read asks native code again.
      if (text == null) {
        char* chars = Module1.acp(nativePage);
        if (chars != null) {
          text = new string(chars);
        }
        else {
          return string.Empty;
        }
      }
      return text;
    }
  }
  
  [return: MarshalAs(UnmanagedType.U1)]
  public unsafe bool HitTest(int x, int y) {
    EnsureLoaded();
    if (nativePage != null) {
      return Module1.acq(nativePage, x, y); }    
    return false;
  }
  
  public unsafe Bitmap RenderCachedBitmap(int width, int height) {
    // A bitmap of the requested size is returned again without a new render; any other size, or no
    // bitmap, starts a render into a new one.
    if (bitmap == null || bitmap.Width != width || bitmap.Height != height) {
      // The delegate is created once and kept alive by a GCHandle, so its function pointer stays
      // valid until Dispose frees the handle.
      if (renderCallback == null) {
        renderCallback = new RenderCallback(OnRenderFinished);
        renderCallbackHandle = GCHandle.Alloc(renderCallback);
      }
      void* callbackPointer = Marshal.GetFunctionPointerForDelegate(renderCallback).ToPointer();
      bitmap = new Bitmap(width, height);
      EnsureLoaded();
      graphics = Graphics.FromImage(bitmap);
      graphics.Clear(Color.White);
      hdc = graphics.GetHdc();
      // graphics and hdc stay open in fields after this method returns; OnRenderFinished releases
      // them when native code reports the render's end.
      int result = Module1.agd(nativeDocument, pageIndex, hdc.ToInt32(), width, height, 0d, false, callbackPointer, false);
      // A nonzero result is treated as failure: the device context, Graphics and bitmap are
      // released here and null is returned.
      if (result != 0) {
        graphics.ReleaseHdc(hdc);
        hdc = IntPtr.Zero;
        graphics.Dispose();
        graphics = null;
        if (bitmap != null) {
          bitmap.Dispose();
        }
        bitmap = null;
      }
    }
    return bitmap;
  }
  
  public unsafe Bitmap RenderScaledBitmap(double resolution) {
    EnsureLoaded();
    // Size is points times resolution over 254, truncated: 612 points at resolution 100 gives
    // 61200 / 254 = 240.9, so 240 pixels. A result of 0 makes new Bitmap throw ArgumentException.
    int width = (int) (Module1.acs(nativePage) * resolution / 254);
    EnsureLoaded();
    int height = (int) (Module1.act(nativePage) * resolution / 254);
    Bitmap image = new Bitmap(width, height);
    EnsureLoaded();
    Graphics canvas = Graphics.FromImage(image);
    canvas.Clear(Color.White);
    IntPtr dc = canvas.GetHdc();
    // On success the caller owns the returned bitmap; on a nonzero result it is disposed and null
    // is returned.
    int result = Module1.agd(nativeDocument, pageIndex, dc.ToInt32(), 0, 0, resolution, true, null, true);
    if (result != 0) {
      canvas.ReleaseHdc();
      canvas.Dispose();
      image.Dispose();
      return null;
    }
    canvas.ReleaseHdc();
    canvas.Dispose();
    return image;
  }
  
  public unsafe Bitmap RenderScaledBitmapOptions(double resolution, [ MarshalAs(UnmanagedType.U1) ] bool renderFlag) {
    EnsureLoaded();
    int width = (int) (Module1.acs(nativePage) * resolution / 254);
    EnsureLoaded();
    int height = (int) (Module1.act(nativePage) * resolution / 254);
    Bitmap image = new Bitmap(width, height);
    EnsureLoaded();
    Graphics canvas = Graphics.FromImage(image);
    canvas.Clear(Color.White);
    IntPtr dc = canvas.GetHdc();
    // Same as RenderScaledBitmap, but with false in the seventh argument and the caller's
    // renderFlag last.
    int result = Module1.agd(nativeDocument, pageIndex, dc.ToInt32(), 0, 0, resolution, false, null, renderFlag);
    if (result != 0) {
      canvas.ReleaseHdc();
      canvas.Dispose();
      image.Dispose();
      return null;
    }
    canvas.ReleaseHdc();
    canvas.Dispose();
    return image;
  }
  
  public unsafe Bitmap RenderBitmapSized(int width, int height, [ MarshalAs(UnmanagedType.U1) ] bool renderFlag) {
    Bitmap image = new Bitmap(width, height);
    EnsureLoaded();
    Graphics canvas = Graphics.FromImage(image);
    canvas.Clear(Color.White);
    IntPtr dc = canvas.GetHdc();
    EnsureLoaded();
    Module1.acs(nativePage);
    // Width and height go straight to Module1.agd with resolution 0, unlike the scaled methods,
    // which derive them from the page size.
    int result = Module1.agd(nativeDocument, pageIndex, dc.ToInt32(), width, height, 0d, false, null, renderFlag);
    if (result != 0) {
      canvas.ReleaseHdc();
      canvas.Dispose();
      image.Dispose();
      return null;
    }
    canvas.ReleaseHdc();
    canvas.Dispose();
    return image;
  }
  
  public unsafe Bitmap RenderBitmap(int width, int height) {
    Bitmap image = new Bitmap(width, height);
    EnsureLoaded();
    Graphics canvas = Graphics.FromImage(image);
    canvas.Clear(Color.White);
    IntPtr dc = canvas.GetHdc();
    int result = Module1.agd(nativeDocument, pageIndex, dc.ToInt32(), width, height, 0d, false, null, true);
    if (result != 0) {
      canvas.ReleaseHdc();
      canvas.Dispose();
      image.Dispose();
      return null;
    }
    canvas.ReleaseHdc();
    canvas.Dispose();
    return image;
  }
  
  public event RenderCallback RenderThumbnailFinished {
    add {
      // Subscribers are combined into renderFinished, which OnRenderFinished invokes after each
      // cached render ends.
      renderFinished = (RenderCallback)Delegate.Combine(renderFinished, value);
    }
    remove {
      renderFinished = (RenderCallback)Delegate.Remove(renderFinished, value);
    }
  }
  
  [System.Runtime.CompilerServices.SpecialName]
  public void raise_RenderThumbnailFinished(int page, [ MarshalAs(UnmanagedType.U1) ] bool success) {
    // Copying to a local keeps a removal on another thread from nulling the delegate between the
    // check and the call.
    RenderCallback handler = renderFinished;
    handler?.Invoke(page, success);
  }
  
  protected virtual void Dispose([ MarshalAs(UnmanagedType.U1) ] bool disposing) {
    // The native page is freed only on the disposing path, and only if it was loaded. The render
    // callback's handle is freed there too.
    if (disposing) {
      ReleasePage();
      if (renderCallbackHandle.IsAllocated) {
        renderCallbackHandle.Free();
      }
    }
  }
  
  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }
}

}
