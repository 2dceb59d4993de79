namespace NativeHandles
{
  using System.Runtime.InteropServices;

  /// <summary>
  /// Wraps a native struct pointer. Every getter returns a fixed default when the pointer is null,
  /// without calling into native code.
  /// </summary>
  internal class NativeHandle
  {
    private unsafe NativeHandleStruct* handle;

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
      NativeHandleStruct* m = this.handle;

      if(m != null)
      {
        Module1.nh(m);
        Module1.delete((void*)m);
        this.handle = null;
      }
    }

    public unsafe double XCoordinate {
      get {
        NativeHandleStruct* m = this.handle;

        if(m != null)
          return Module1.nj(m);
        return 0d;
      }
    }

    public unsafe double YCoordinate {
      get {
        NativeHandleStruct* m = this.handle;

        if(m != null)
          return Module1.nl(m);
        return 0d;
      }
    }

    public unsafe double Width {
      get {
        NativeHandleStruct* m = this.handle;

        if(m != null)
          return Module1.nm(m);
        return 0d;
      }
    }

    public unsafe double Height {
      get {
        NativeHandleStruct* m = this.handle;

        if(m != null)
          return Module1.nk(m);
        return 0d;
      }
    }

    public unsafe double Rotation {
      get {
        NativeHandleStruct* m = this.handle;

        if(m != null)
          return Module1.nn(m);
        return 0d;
      }
    }

    public unsafe bool IsVisible {
      [return: MarshalAs(UnmanagedType.U1)]
      get {
        NativeHandleStruct* m = this.handle;

        if(m != null)
          return Module1.no(m);
        return false;
      }
    }

    public unsafe bool IsLocked {
      [return: MarshalAs(UnmanagedType.U1)]
      get {
        NativeHandleStruct* m = this.handle;

        if(m != null)
          return Module1.np(m);
        return false;
      }
    }

    public unsafe bool IsHidden {
      [return: MarshalAs(UnmanagedType.U1)]
      get {
        NativeHandleStruct* m = this.handle;

        if(m != null)
          return Module1.nq(m);
        return false;
      }
    }

    /// <summary>
    /// Defaults to 1, not 0, when no native struct is attached.
    /// </summary>
    public unsafe int HandleType {
      get {
        NativeHandleStruct* m = this.handle;

        if(m != null)
          return Module1.ni(m);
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
