/*
 * A StreamWriter that hands native code a function pointer to OnWrite, so each native call writes
 * a counted run of characters through the base writer. The delegate is kept in a field and held by
 * a GCHandle so the pointer stays usable until Dispose frees the handle. AutoFlush is set in each
 * constructor, pushing every write to the stream at once. The stream constructor without an
 * encoding uses UTF-8 with no byte-order mark.
 */
namespace Streams
{
  using System;
  using System.IO;
  using System.Runtime.InteropServices;
  using System.Runtime.CompilerServices;

  internal partial class CallbackStreamWriter : StreamWriter
  {
    private GCHandle callbackHandle;
    private StreamCallbacks.WriteCallback callback;

    /// <summary>
    /// Writes the first length characters of text; it need not end in a null character.
    /// </summary>
    private unsafe void OnWrite(char* text, int length)
    {
      // Example: text pointing at "abcdef" with length 3 writes "abc".
      base.Write(new string(text, 0, length));
    }

    internal unsafe void* GetCallbackPointer()
    {
      return Marshal.GetFunctionPointerForDelegate(this.callback).ToPointer();
    }
    public CallbackStreamWriter(Stream stream) : this(stream, new System.Text.UTF8Encoding(false))
    {
    }

    public unsafe CallbackStreamWriter(string path) : base(path)
    {
      bool initialized = false;

      try
      {
        this.AutoFlush = true;

        if(this.callback != null)
          initialized = true;
        else
        {
          this.callback = new StreamCallbacks.WriteCallback(this.OnWrite);
          this.callbackHandle = GCHandle.Alloc(this.callback);
          initialized = true;
        }
      }
      finally
      {
        // If anything throws before initialized is set, the base writer is disposed so its stream
        // or file is not left open.
        if(!initialized)
          base.Dispose(true);
      }
    }

    public unsafe CallbackStreamWriter(Stream stream, System.Text.Encoding encoding) : base(stream, encoding)
    {
      this.callback = null;
      bool initialized = false;

      try
      {
        this.AutoFlush = true;

        if(this.callback != null)
          initialized = true;
        else
        {
          this.callback = new StreamCallbacks.WriteCallback(this.OnWrite);
          this.callbackHandle = GCHandle.Alloc(this.callback);
          initialized = true;
        }
      }
      finally
      {
        if(!initialized)
          base.Dispose(true);
      }
    }

    private void ReleaseCallback()
    {
      System.GC.Collect();
      if(this.callbackHandle.IsAllocated)
        this.callbackHandle.Free();
    }

    private void Release()
    {
    }

    /// <summary>
    /// The callback handle is freed on both paths.
    /// </summary>
    protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
      if(disposing)
      {
        try
        {
          this.ReleaseCallback();
        }
        finally
        {
          // Base disposal sits in finally, so it runs with the same flag even if freeing the
          // handle throws.
          base.Dispose(true);
        }
      }
      else
      {
        try
        {
          this.ReleaseCallback();
        }
        finally
        {
          base.Dispose(false);
        }
      }
    }
  }
}
