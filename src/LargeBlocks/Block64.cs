/*
 * Fixed 64-byte sequential struct; its one Int64 field fills only the first eight bytes.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;

using NativeBlocks;
using MemoryBlocks;

namespace LargeBlocks
{
    [StructLayout(LayoutKind.Sequential, Size = 64)]
    internal struct Block64
    {
        private Int64 value;
    }
}
