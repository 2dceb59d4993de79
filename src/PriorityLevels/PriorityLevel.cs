/*
 * Seven priority levels from None (0) to Highest (6), so numeric comparison orders them.
 */
using NativeBlocks;
using MemoryBlocks;

namespace PriorityLevels
{
    internal enum PriorityLevel
    {
        Highest  = 6,
        High = 5,
        Medium  = 4,
        Normal  = 3,
        Low = 2,
        VeryLow  = 1,
        None = 0,
    }
}
