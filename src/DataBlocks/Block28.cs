/*
 * Fixed 28-byte sequential struct; the single Int32 field covers the first four bytes only.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;

using NativeBlocks;
using MemoryBlocks;

namespace DataBlocks
{
    [StructLayout(LayoutKind.Sequential, Size = 28)]
    internal struct Block28
    {
        private Int32 value;
    }
}
