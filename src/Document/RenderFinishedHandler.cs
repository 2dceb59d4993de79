using System.Runtime.InteropServices;
namespace Document
{
    /// <summary>
    /// Called when a render of a page ends; completed is false when it failed.
    /// </summary>
    internal delegate void RenderFinishedHandler(int pageNumber, [MarshalAs(UnmanagedType.U1)] bool completed);
}
