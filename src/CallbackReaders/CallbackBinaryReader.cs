namespace CallbackReaders {
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Permissions;

internal class CallbackBinaryReader : BinaryReader {
  private object syncRoot;
  private GCHandle callbackHandle;
  private unsafe void* callbackPointer;
  private NativeReadCallbacks.ReadCallback readCallback;
  
  /// <summary>
  /// Seeks only when the read does not start at the current position. Origin 1 means Begin, -1 End
  /// and 0 Current. A stream that cannot seek throws InvalidOperationException instead.
  /// </summary>
  private unsafe void OnRead(byte* buffer, int origin, int offset, int count) {
    long position = offset;
    if (origin == 1 ? BaseStream.Position != position : origin != 0 || position != 0) {
      if (BaseStream.CanSeek) {
        if (origin == 1) {
          BaseStream.Seek(position, SeekOrigin.Begin);
        }
        else if (origin == -1) {
          BaseStream.Seek(position, SeekOrigin.End);
        }
        else if (origin == 0) {
          BaseStream.Seek(position, SeekOrigin.Current);
        }
      }
      else {
        throw new InvalidOperationException();
      }
    }
    // ReadBytes advances the stream by the bytes read, so consecutive native reads continue where
    // the last one stopped. Near the end it gives the bytes that remain.
    byte[] bytes = ReadBytes(count);
    Marshal.Copy(bytes, 0, (IntPtr)buffer, bytes.Length);
  }
  
  internal unsafe void* GetCallbackPointer() {
    return callbackPointer;
  }
  
  public unsafe CallbackBinaryReader(Stream input) : base(input) {
    syncRoot = new object();
    readCallback = null;
    bool constructed = false;
    try {
      if (readCallback == null) {
        readCallback = new NativeReadCallbacks.ReadCallback(OnRead);
        // The handle keeps the delegate alive for as long as native code may hold callbackPointer.
        callbackHandle = GCHandle.Alloc(readCallback);
        callbackPointer = Marshal.GetFunctionPointerForDelegate(readCallback).ToPointer();
      }
      constructed = true;
    }
    finally {
      if (!constructed) {        
        base.Dispose(true);
      }
    }
  }
  
  private void ReleaseCallback() {
    GC.Collect();
    // Free throws on a handle that is not allocated, so the handle is checked first.
    if (callbackHandle.IsAllocated) {
      callbackHandle.Free(); }  }
  
  private void ReleaseManaged() {
  }
  
  
  [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
  protected override void Dispose([ MarshalAs(UnmanagedType.U1) ] bool disposing) {
    if (disposing) {
      try {
        ReleaseManaged();
        ReleaseCallback();
      }
      finally {
        base.Dispose(true);
      }
      return;
    }
    try {
      ReleaseCallback();
    }
    finally {
      base.Dispose(false);
    }
  }
}

}
