namespace StreamCallbacks
{
    /// <summary>
    /// Receives native text, null-terminated, and its length.
    /// </summary>
    internal unsafe delegate void WriteCallback(char* text, int length);
}
