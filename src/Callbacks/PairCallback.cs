/*
 * Delegate for a callback that receives two Int32 values and returns nothing.
 */
using System;

using NativeBlocks;
using MemoryBlocks;

namespace Callbacks
{
    internal delegate void PairCallback(Int32 first, Int32 second);
}
