/*
 * Fixed 8-byte sequential struct whose single Int64 field fills the whole size exactly.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;

using NativeBlocks;
using MemoryBlocks;

namespace SmallBlocks
{
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct Block8
    {
        private Int64 value;
    }
}
