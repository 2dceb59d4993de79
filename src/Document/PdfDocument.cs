/*
 * Wraps one page of a native document and answers size, rotation and text queries through native
 * calls after EnsureLoaded. The page pointer is fetched on first use unless one is given to the
 * constructor. Rendering draws into a white-cleared GDI+ bitmap through its device context.
 * RenderBitmap passes a callback and leaves cleanup to OnRenderFinished, which also notifies
 * subscribers, while the other render methods pass none and clean up before returning.
 * Dispose(true) frees the loaded page pointer and the render callback's handle.
 */
namespace Document
{
  using System;
  using System.Drawing;
  using System.IO;
  using System.Runtime.InteropServices;
  using System.Runtime.CompilerServices;
  using NativeDocuments;
  using NativeThumbnails;
  using Streams;

  internal class PdfDocument : IDisposable
  {
    private object syncRoot;
    private RenderFinishedHandler renderCallback;
    private RenderFinishedHandler renderFinished;
    /// <summary>
    /// Keeps the render delegate reachable while native code holds its function pointer; it is
    /// freed only by Dispose(true).
    /// </summary>
    private GCHandle renderCallbackHandle;
    private bool renderCompleted;
    /// <summary>
    /// IntPtr.Zero means no device context is held; after a RenderBitmap call that rr accepts, it
    /// stays set until OnRenderFinished releases it.
    /// </summary>
    private IntPtr deviceContext;
    private unsafe NativeThumbnail* thumbnail;
    private unsafe NativeDocument* document;
    private string text;
    private Bitmap bitmap;
    private Graphics graphics;
    private bool loaded;
    private int pageIndex;

    /// <summary>
    /// A null from rs leaves loaded false and thumbnail unchanged, so the next caller tries again.
    /// </summary>
    private unsafe void EnsureLoaded()
    {
      if(!this.loaded)
      {
        NativeThumbnail* page = Module1.rs(this.document, this.pageIndex);

        if(page != null)
        {
          this.thumbnail = page;
          this.loaded = true;
        }
      }
    }

    private unsafe void Prepare()
    {
      this.EnsureLoaded();
      Module1.rk(this.thumbnail);
    }

    /// <summary>
    /// Called from native code through the pointer made in RenderBitmap. On success the device
    /// context is released and graphics disposed, leaving bitmap as the result. On failure the same
    /// is done and bitmap is dropped. Subscribers run afterwards, one by one.
    /// </summary>
    private void OnRenderFinished(int pageNumber, [MarshalAs(UnmanagedType.U1)] bool completed)
    {
      try
      {
        if(completed)
        {
          // If graphics or bitmap is already null, nothing is released here, yet subscribers still
          // run below.
          if(this.graphics != null && this.bitmap != null)
          {
            this.renderCompleted = true;

            if(!this.deviceContext.Equals(IntPtr.Zero))
              this.graphics.ReleaseHdc(this.deviceContext);

            this.graphics.Dispose();
            this.graphics = null;
            this.deviceContext = IntPtr.Zero;
          }
        }
        else
        {
          if(this.graphics != null)
          {
            if(!this.deviceContext.Equals(IntPtr.Zero))
              this.graphics.ReleaseHdc(this.deviceContext);
            this.graphics.Dispose();
          }
          this.deviceContext = IntPtr.Zero;
          this.bitmap = null;
        }

        // The field is read once, so the loop uses one snapshot even if subscribers change while
        // it runs.
        RenderFinishedHandler handlers = this.renderFinished;

        if(handlers != null)
        {
          Delegate[] invocationList = handlers.GetInvocationList();
          int index = 0;
          // Subscribers run in list order; any exception other than ArgumentException ends the
          // loop and leaves the method after the finally block.
          while(index < invocationList.Length)
          {
            ((RenderFinishedHandler)invocationList[index])(pageNumber, completed);
            ++index;
          }
        }
      }
      catch(ArgumentException)
      {
        // An ArgumentException from ReleaseHdc, Dispose or a subscriber drops the bitmap and skips
        // the remaining subscribers.
        this.bitmap = null;
      }
      finally
      {
        this.graphics = null;
      }
    }

    /// <summary>
    /// Packs red into the low byte, green into the next and blue above them: red 0x11, green 0x22,
    /// blue 0x33 give 0x332211.
    /// </summary>
    private static int ToColorValue(byte red, byte green, byte blue)
    {
      return (blue << 8 | green) << 8 | red;
    }

    internal unsafe PdfDocument(NativeDocument* nativeDocument, int page)
    {
      this.syncRoot = new object();
      this.renderCompleted = false;
      this.deviceContext = IntPtr.Zero;
      this.thumbnail = null;
      this.document = nativeDocument;
      this.bitmap = null;
      this.loaded = false;
      this.pageIndex = page;
    }

    /// <summary>
    /// Takes a ready page pointer, so loaded starts true and the page index is read from it with
    /// ri; Dispose(true) then frees that pointer.
    /// </summary>
    internal unsafe PdfDocument(NativeDocument* nativeDocument, NativeThumbnail* nativeThumbnail)
    {
      this.syncRoot = new object();
      this.renderCompleted = false;
      this.deviceContext = IntPtr.Zero;
      this.thumbnail = nativeThumbnail;
      this.document = nativeDocument;
      this.bitmap = null;
      this.loaded = true;
      this.pageIndex = Module1.ri(nativeThumbnail);
    }

    /// <summary>
    /// Frees the page pointer with rh then delete, and only when it is non-null and marked loaded.
    /// </summary>
    private unsafe void ReleaseThumbnail()
    {
      if(this.thumbnail != null)
      {
        if(this.loaded)
        {
          Module1.rh(this.thumbnail);
          Module1.delete(this.thumbnail);
        }
      }
    }

    public unsafe int ElementCount {
      get {
        this.EnsureLoaded();
        Module1.rk(this.thumbnail);
        return Module1.od(this.thumbnail);
      }
    }

    public unsafe string ExtractText(Rectangle area)
    {
      this.EnsureLoaded();
      // The rectangle's edges are passed, not its size: Rectangle(10, 20, 30, 40) sends 10, 20, 40
      // and 60.
      return new string(Module1.rj(this.thumbnail, area.Left, area.Top, area.Right, area.Bottom));
    }

    /// <summary>
    /// The native buffer is freed after copying.
    /// </summary>
    public unsafe string PlainText {
      get {
        this.EnsureLoaded();
        sbyte* chars = Module1.oh(this.thumbnail);
        string plainText = new string(chars);

        Module1.delete(chars);
        return plainText;
      }
    }

    public unsafe int Rotation {
      get {
        this.EnsureLoaded();
        return Module1.og(this.thumbnail);
      }
    }

    public unsafe double Width {
      get {
        this.EnsureLoaded();
        return Module1.oe(this.thumbnail);
      }
    }

    public unsafe double Height {
      get {
        this.EnsureLoaded();
        return Module1.of(this.thumbnail);
      }
    }

    public unsafe StreamWriter TextWriter {
      get {
        this.EnsureLoaded();

        // oa receives the writer's callback pointer; anything written through it goes to this
        // memory stream, which AutoFlush keeps up to date.
        MemoryStream stream = new MemoryStream();
        CallbackStreamWriter writer = new CallbackStreamWriter(stream);

        Module1.oa(this.thumbnail, writer.GetCallbackPointer());
        stream.Flush();

        // The writer is returned undisposed, so its callback handle stays allocated until the
        // caller disposes it.
        return writer;
      }
    }

    public unsafe string Text {
      get {
        this.EnsureLoaded();

        if(this.text == null)
        {
          // A null from ob returns an empty string without caching, so the next access calls ob
          // again; a non-null result is cached.
          char* chars = Module1.ob(this.thumbnail);
          if(chars != null)
            this.text = new string(chars);
          else
            return string.Empty;
        }

        return this.text;
      }
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public unsafe bool HasContentAt(int x, int y)
    {
      this.EnsureLoaded();

      if(this.thumbnail != null)
        return Module1.oc(this.thumbnail, x, y);
      return false;
    }

    public unsafe Bitmap RenderBitmap(int width, int height)
    {
      // A cached bitmap of the requested size is returned as it is, without drawing again.
      if(this.bitmap == null || this.bitmap.Width != width || this.bitmap.Height != height)
      {
        // The delegate is built and held with a GCHandle only once, so one function pointer serves
        // every render.
        if(this.renderCallback == null)
        {
          this.renderCallback = new RenderFinishedHandler(this.OnRenderFinished);
          this.renderCallbackHandle = GCHandle.Alloc(this.renderCallback);
        }
        void* callbackPointer = Marshal.GetFunctionPointerForDelegate(this.renderCallback).ToPointer();
        this.bitmap = new Bitmap(width, height);
        this.EnsureLoaded();
        this.graphics = Graphics.FromImage(this.bitmap);
        this.graphics.Clear(Color.White);

        // After a zero result from rr the device context and graphics stay open; OnRenderFinished
        // is where they are released.
        this.deviceContext = this.graphics.GetHdc();
        int result = Module1.rr(this.document, this.pageIndex, this.deviceContext.ToInt32(), width, height, 0d, false, callbackPointer, false);
        // A non-zero result releases the device context, graphics and bitmap here, so null is
        // returned.
        if(result != 0)
        {
          this.graphics.ReleaseHdc(this.deviceContext);
          this.deviceContext = IntPtr.Zero;
          this.graphics.Dispose();
          this.graphics = null;

          if(this.bitmap != null)
            this.bitmap.Dispose();
          this.bitmap = null;
        }
      }
      return this.bitmap;
    }

    public unsafe Bitmap RenderScaled(double resolution)
    {
      this.EnsureLoaded();

      // Size is the page's Width or Height times resolution over 254, truncated: a width of 100 at
      // resolution 300 gives 118 pixels.
      int width = (int)(Module1.oe(this.thumbnail) * resolution / 254d);

      this.EnsureLoaded();

      int height = (int)(Module1.of(this.thumbnail) * resolution / 254d);

      Bitmap image = new Bitmap(width, height);
      this.EnsureLoaded();
      Graphics canvas = Graphics.FromImage(image);
      canvas.Clear(Color.White);
      IntPtr hdc = canvas.GetHdc();
      // rr gets zero sizes with a resolution, no callback, and true for both flags. With no
      // callback, graphics and the device context are released in this method on either outcome.
      int result = Module1.rr(this.document, this.pageIndex, hdc.ToInt32(), 0, 0, resolution, true, null, true);
      if(result != 0)
      {
        canvas.ReleaseHdc();
        canvas.Dispose();
        image.Dispose();

        return null;
      }

      canvas.ReleaseHdc();
      canvas.Dispose();
      return image;
    }

    /// <summary>
    /// Same steps as RenderScaled, except the flag before the callback is false and the last flag
    /// is option.
    /// </summary>
    public unsafe Bitmap RenderScaledOptions(double resolution, [MarshalAs(UnmanagedType.U1)] bool option)
    {
      this.EnsureLoaded();

      int width = (int)(Module1.oe(this.thumbnail) * resolution / 254d);

      this.EnsureLoaded();

      int height = (int)(Module1.of(this.thumbnail) * resolution / 254d);

      Bitmap image = new Bitmap(width, height);
      this.EnsureLoaded();
      Graphics canvas = Graphics.FromImage(image);
      canvas.Clear(Color.White);
      IntPtr hdc = canvas.GetHdc();
      int result = Module1.rr(this.document, this.pageIndex, hdc.ToInt32(), 0, 0, resolution, false, null, option);

      if(result != 0)
      {
        canvas.ReleaseHdc();
        canvas.Dispose();
        image.Dispose();

        return null;
      }

      canvas.ReleaseHdc();
      canvas.Dispose();
      return image;
    }

    /// <summary>
    /// Draws at a fixed pixel size, passing resolution 0 and no callback; a non-zero result
    /// disposes the bitmap and returns null.
    /// </summary>
    public unsafe Bitmap RenderSized(int width, int height, [MarshalAs(UnmanagedType.U1)] bool option)
    {
      Bitmap image = new Bitmap(width, height);
      this.EnsureLoaded();
      Graphics canvas = Graphics.FromImage(image);
      canvas.Clear(Color.White);
      IntPtr hdc = canvas.GetHdc();

      this.EnsureLoaded();

      Module1.oe(this.thumbnail);

      int result = Module1.rr(this.document, this.pageIndex, hdc.ToInt32(), width, height, 0d, false, null, option);

      if(result != 0)
      {
        canvas.ReleaseHdc();
        canvas.Dispose();
        image.Dispose();

        return null;
      }
      else
      {
        canvas.ReleaseHdc();
        canvas.Dispose();
      }
      return image;
    }

    /// <summary>
    /// Same as RenderSized with the last flag fixed to true.
    /// </summary>
    public unsafe Bitmap RenderPage(int width, int height)
    {
      Bitmap image = new Bitmap(width, height);
      this.EnsureLoaded();
      Graphics canvas = Graphics.FromImage(image);
      canvas.Clear(Color.White);
      IntPtr hdc = canvas.GetHdc();

      int result = Module1.rr(this.document, this.pageIndex, hdc.ToInt32(), width, height, 0d, false, null, true);

      if(result != 0)
      {
        canvas.ReleaseHdc();
        canvas.Dispose();
        image.Dispose();

        return null;
      }
      else
      {
        canvas.ReleaseHdc();
        canvas.Dispose();
      }
      return image;
    }

    public event RenderFinishedHandler RenderThumbnailFinished {
      add {
        renderFinished = (RenderFinishedHandler)Delegate.Combine(renderFinished, value);
      }

      remove {
        renderFinished = (RenderFinishedHandler)Delegate.Remove(renderFinished, value);
      }
    }

    [SpecialName]
    public void raise_RenderThumbnailFinished(int pageNumber, [MarshalAs(UnmanagedType.U1)] bool completed)
    {
      // The whole list runs as one call, so an exception from any subscriber skips the rest and
      // reaches the caller.
      RenderFinishedHandler handler = this.renderFinished;

      if(handler != null)
      {
        handler(pageNumber, completed);
      }
    }

    /// <summary>
    /// The native page and the render callback's handle are freed only when disposing, the page only
    /// if loaded is true. The non-disposing path frees nothing.
    /// </summary>
    protected virtual unsafe void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
      if(disposing)
      {
        if(this.thumbnail != null)
        {
          if(this.loaded)
          {
            Module1.rh(this.thumbnail);
            Module1.delete(this.thumbnail);
            // Clearing the pointer makes a second Dispose(true) skip the native free.
            this.thumbnail = null;
          }
        }
        if(this.renderCallbackHandle.IsAllocated)
          this.renderCallbackHandle.Free();
      }
    }

    public void Dispose()
    {
      this.Dispose(true);
      GC.SuppressFinalize(this);
    }
  }
}
