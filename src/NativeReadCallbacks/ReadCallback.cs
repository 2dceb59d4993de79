namespace NativeReadCallbacks
{
    /// <summary>
    /// Asks for count bytes at offset from origin (1 begin, -1 end, 0 current) into buffer.
    /// </summary>
    internal unsafe delegate void ReadCallback(byte* buffer, int origin, int offset, int count);
}
