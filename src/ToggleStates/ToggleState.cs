/*
 * Two-state switch; Disabled is 0, so default(ToggleState) is Disabled.
 */
using NativeBlocks;
using MemoryBlocks;

namespace ToggleStates
{
    internal enum ToggleState
    {
        Enabled  = 1,
        Disabled = 0,
    }
}
