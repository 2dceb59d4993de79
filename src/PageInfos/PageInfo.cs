/*
 * Gives read-only access to one native page's box sizes, user unit, orientation and encryption
 * flag through Module1 calls on the held pointer. Every property checks the pointer first and
 * returns a default when it is null: 0 for sizes and unit, false for flags and 1 for Rotation.
 * Dispose releases the native page once and nulls the pointer, after which all properties return
 * those defaults.
 */
namespace PageInfos {
using System.Runtime.InteropServices;

internal class PageInfo {
  private unsafe NativeLibrary.NativePage* nativePage;
  
  internal unsafe PageInfo(NativeLibrary.NativePage* page) {
    nativePage = page;
  }
  
  /// <summary>
  /// Calls Module1.abv and then Module1.delete on the page; setting the pointer to null makes a
  /// repeated call a no-op.
  /// </summary>
  private unsafe void ReleaseNative() {
    if (nativePage != null) {
      Module1.abv(nativePage);
      Module1.delete(nativePage);
      nativePage = null;
    }
  }
  
  public unsafe double MediaBoxWidth {
    get {
      if (nativePage != null) {
        return Module1.abx(nativePage); }      
      return 0;
    }
  }
  
  public unsafe double MediaBoxHeight {
    get {
      if (nativePage != null) {
        return Module1.abz(nativePage); }      
      return 0;
    }
  }
  
  public unsafe double CropBoxWidth {
    get {
      if (nativePage != null) {
        return Module1.aca(nativePage); }      
      return 0;
    }
  }
  
  public unsafe double CropBoxHeight {
    get {
      if (nativePage != null) {
        return Module1.aby(nativePage); }      
      return 0;
    }
  }
  
  public unsafe double UserUnit {
    get {
      if (nativePage != null) {
        return Module1.acb(nativePage); }      
      return 0;
    }
  }
  
  public unsafe bool IsRotated {
    [return: MarshalAs(UnmanagedType.U1)]
    get {
      if (nativePage != null) {
        return Module1.acc(nativePage); }      
      return false;
    }
  }
  
  public unsafe bool IsLandscape {
    [return: MarshalAs(UnmanagedType.U1)]
    get {
      if (nativePage != null) {
        return Module1.acd(nativePage); }      
      return false;
    }
  }
  
  public unsafe bool IsEncrypted {
    [return: MarshalAs(UnmanagedType.U1)]
    get {
      if (nativePage != null) {
        return Module1.ace(nativePage); }      
      return false;
    }
  }
  
  public unsafe int Rotation {
    get {
      if (nativePage != null) {
        return Module1.abw(nativePage); }      
      return 1;
    }
  }
  
  
  [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
  protected virtual void Dispose([ MarshalAs(UnmanagedType.U1) ] bool disposing) {
    // The native page is released whatever the value of disposing.
    ReleaseNative();
  }
}

}
