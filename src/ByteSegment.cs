/*
 * Wraps a byte array with an offset and a count, so part of it can be passed around, then copied
 * out with ToArray or shown as hex. The array is held by reference, so later writes to it show
 * through the segment.
 */
using System;

/// <summary>
/// Provides a read-only view of a segment of a byte array.
/// </summary>
internal class ByteSegment : EventArgs
{
    private readonly byte[] buffer;
    private readonly int offset;
    private readonly int count;
    
    public int Count()
    {
        return count;
    }

    /// <summary>
    /// Initializes new instance of <see cref="ByteSegment"/> covering the whole array.
    /// </summary>
    /// <param name="data">The byte array.</param>
    public ByteSegment(byte[] data)
    {
        this.buffer = data;
        offset = 0;
        count = data.Length;
    }

    /// <summary>
    /// Initializes new instance of <see cref="ByteSegment"/>.
    /// </summary>
    /// <param name="data">The byte array.</param>
    /// <param name="start">Offset of the segment in the array.</param>
    /// <param name="length">Length of the segment in bytes.</param>
    public ByteSegment(byte[] data, int start, int length)
    {
        // Offset and length are stored without checks; a range past the end of the array is only
        // reported when ToArray or ToHexString reads it.
        this.buffer = data;
        offset = start;
        count = length;
    }

    /// <summary>
    /// Returns a copy of the segment's bytes.
    /// </summary>
    public byte[] ToArray()
    {
        var result = new byte[count];
        Array.Copy(buffer, offset, result, 0, count);
        
        return result;
    }

    public string ToHexString()
    {
        // BitConverter.ToString writes each byte as two uppercase hex digits joined by hyphens, so
        // the bytes 0x0A and 0xFF give "0A-FF".
        return BitConverter.ToString(buffer, offset, count);
    }
}
