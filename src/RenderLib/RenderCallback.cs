using System.Runtime.InteropServices;
namespace RenderLib
{
    /// <summary>
    /// Called when a render of a page ends; success is false when it failed.
    /// </summary>
    internal delegate void RenderCallback(int page, [MarshalAs(UnmanagedType.U1)] bool success);
}
