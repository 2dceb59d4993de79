/*
 * Wraps a pointer to a native struct and reads its values through native getters. Each getter
 * calls its native function only while the pointer is non-null and otherwise returns a fixed
 * fallback: 0 for the doubles, false for the flags and 1 for HandleType. Dispose frees the struct
 * and clears the pointer, after which every getter returns its fallback.
 */
namespace NativeHandles
{
  using System.Runtime.InteropServices;

  internal class NativeHandle
  {
    private unsafe NativeHandleStruct* handle;

    /// <summary>
    /// The pointer is stored as given and freed by this object on Dispose, so wrapping the same
    /// struct in two instances would free it twice.
    /// </summary>
    internal unsafe NativeHandle(NativeHandleStruct* nativeHandle)
    {
      this.handle = nativeHandle;
    }

    /// <summary>
    /// Frees the native struct with two calls in this order. It does nothing when the pointer is
    /// null, and clears the pointer, so a second Dispose frees nothing.
    /// </summary>
    private unsafe void Release()
    {
      if(this.handle != null)
      {
        Module1.nh(this.handle);
        Module1.delete(this.handle);
        this.handle = null;
      }
    }

    public unsafe double XCoordinate {
      get {
        if(this.handle != null)
          return Module1.nj(this.handle);
        return 0d;
      }
    }

    public unsafe double YCoordinate {
      get {
        if(this.handle != null)
          return Module1.nl(this.handle);
        return 0d;
      }
    }

    public unsafe double Width {
      get {
        if(this.handle != null)
          return Module1.nm(this.handle);
        return 0d;
      }
    }

    public unsafe double Height {
      get {
        if(this.handle != null)
          return Module1.nk(this.handle);
        return 0d;
      }
    }

    public unsafe double Rotation {
      get {
        if(this.handle != null)
          return Module1.nn(this.handle);
        return 0d;
      }
    }

    public unsafe bool IsVisible {
      [return: MarshalAs(UnmanagedType.U1)]
      get {
        if(this.handle != null)
          return Module1.no(this.handle);
        return false;
      }
    }

    public unsafe bool IsLocked {
      [return: MarshalAs(UnmanagedType.U1)]
      get {
        if(this.handle != null)
          return Module1.np(this.handle);
        return false;
      }
    }

    public unsafe bool IsHidden {
      [return: MarshalAs(UnmanagedType.U1)]
      get {
        if(this.handle != null)
          return Module1.nq(this.handle);
        return false;
      }
    }

    public unsafe int HandleType {
      get {
        if(this.handle != null)
          return Module1.ni(this.handle);
        // The null fallback here is 1, not 0, so a released handle does not read as zero.
        return 1;
      }
    }

    /// <summary>
    /// Native memory is released whether disposing is true or false.
    /// </summary>
    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
      Release();
    }
  }
}
