namespace PageInfos {
using System.Runtime.InteropServices;

internal class PageInfo {
  private unsafe NativeLibrary.NativePage* nativePage;
  
  /// <summary>
  /// Takes ownership of the page pointer. ReleaseNative frees it, so the caller must not free it as
  /// well.
  /// </summary>
  internal unsafe PageInfo(NativeLibrary.NativePage* page) {
    nativePage = page;
  }
  
  private unsafe void ReleaseNative() {
    NativeLibrary.NativePage* page = nativePage;
    if (page != null) {
      Module1.abv(page);
      Module1.delete((void*)page);
      nativePage = null;
    }
  }
  
  /// <summary>
  /// With no page held, each getter skips the native call and returns 0 for sizes or false for
  /// flags.
  /// </summary>
  public unsafe double MediaBoxWidth {
    get {
      NativeLibrary.NativePage* page = nativePage;
      if (page != null) {
        return Module1.abx(page); }      
      return 0;
    }
  }
  
  public unsafe double MediaBoxHeight {
    get {
      NativeLibrary.NativePage* page = nativePage;
      if (page != null) {
        return Module1.abz(page); }      
      return 0;
    }
  }
  
  public unsafe double CropBoxWidth {
    get {
      NativeLibrary.NativePage* page = nativePage;
      if (page != null) {
        return Module1.aca(page); }      
      return 0;
    }
  }
  
  public unsafe double CropBoxHeight {
    get {
      NativeLibrary.NativePage* page = nativePage;
      if (page != null) {
        return Module1.aby(page); }      
      return 0;
    }
  }
  
  public unsafe double UserUnit {
    get {
      NativeLibrary.NativePage* page = nativePage;
      if (page != null) {
        return Module1.acb(page); }      
      return 0;
    }
  }
  
  public unsafe bool IsRotated {
    [return: MarshalAs(UnmanagedType.U1)]
    get {
      NativeLibrary.NativePage* page = nativePage;
      if (page != null) {
        return Module1.acc(page); }      
      return false;
    }
  }
  
  public unsafe bool IsLandscape {
    [return: MarshalAs(UnmanagedType.U1)]
    get {
      NativeLibrary.NativePage* page = nativePage;
      if (page != null) {
        return Module1.acd(page); }      
      return false;
    }
  }
  
  public unsafe bool IsEncrypted {
    [return: MarshalAs(UnmanagedType.U1)]
    get {
      NativeLibrary.NativePage* page = nativePage;
      if (page != null) {
        return Module1.ace(page); }      
      return false;
    }
  }
  
  /// <summary>
  /// With no page held this returns 1 rather than 0, unlike the other getters.
  /// </summary>
  public unsafe int Rotation {
    get {
      NativeLibrary.NativePage* page = nativePage;
      if (page != null) {
        return Module1.abw(page); }      
      return 1;
    }
  }
  
  
  [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
  protected virtual void Dispose([ MarshalAs(UnmanagedType.U1) ] bool disposing) {
    ReleaseNative();
  }
}

}
