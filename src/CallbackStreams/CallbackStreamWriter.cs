/*
 * Lets native code write text into a StreamWriter through a function pointer. GetCallbackPointer
 * hands out a pointer to a delegate bound to OnWrite, which copies the native characters into a
 * string and writes it. A GCHandle keeps that delegate reachable from construction until Dispose
 * frees it, so the pointer stays usable for the writer's whole life. AutoFlush is set so each
 * native write reaches the underlying stream at once.
 */
namespace CallbackStreams {
using NativeCallbacks;
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Text;

internal partial class CallbackStreamWriter : StreamWriter {
  
  private GCHandle callbackHandle;
  private WriteCallback writeCallback;
  
  private unsafe void OnWrite(char* text, int length) {
    // length counts characters, not bytes, and text must hold at least that many.
    Write(new string(text, 0, length));
  }
  
  internal unsafe void* GetCallbackPointer() {
    return Marshal.GetFunctionPointerForDelegate(writeCallback).ToPointer();
  }
  /// <summary>
  /// UTF-8 without a byte order mark is the encoding when none is given.
  /// </summary>
  public CallbackStreamWriter(Stream stream) : this(stream, new UTF8Encoding(false)) {
  }
  
  public unsafe CallbackStreamWriter(string path) : base(path) {
    bool constructed = false;
    try {
      AutoFlush = true;
      if (writeCallback == null) {
        writeCallback = new WriteCallback(OnWrite);
        callbackHandle = GCHandle.Alloc(writeCallback);
      }
      constructed = true;
    }
    finally {
      if (!constructed) {        
        base.Dispose(true);
      }
    }
  }
  
  public unsafe CallbackStreamWriter(Stream stream, Encoding encoding) : base(stream, encoding) {
    writeCallback = null;
    bool constructed = false;
    try {
      AutoFlush = true;
      if (writeCallback == null) {
        writeCallback = new WriteCallback(OnWrite);
        callbackHandle = GCHandle.Alloc(writeCallback);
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
    if (callbackHandle.IsAllocated) {
      // The IsAllocated guard lets Dispose run twice: Free clears the handle stored in the field,
      // so a second pass skips it instead of throwing.
      callbackHandle.Free(); }  }
  
  private void ReleaseManaged() {
  }
  
  
  [HandleProcessCorruptedStateExceptions]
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
