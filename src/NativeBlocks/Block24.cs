/*
 * Fixed 24-byte sequential struct; its one Int64 field fills only the first eight bytes.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;

using NativeBlocks;
using MemoryBlocks;

namespace NativeBlocks
{
    [StructLayout(LayoutKind.Sequential, Size = 24)]
    internal struct Block24
    {
        private Int64 value;
    }
}
