/*
 * Fixed 16-byte sequential struct; the single Int32 field covers the first four bytes only.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;

using NativeBlocks;
using MemoryBlocks;

namespace MemoryBlocks
{
    [StructLayout(LayoutKind.Sequential, Size = 16)]
    internal struct Block16
    {
        private Int32 value;
    }
}
