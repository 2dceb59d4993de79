namespace PdfEnums
{
    /// <summary>
    /// The native kind of a page element or outline item: 0 and 1 are link actions, 3 is text.
    /// </summary>
    internal enum ElementKind
    {
        Link = 0,
        Action = 1,
        Text = 3,
    }
}
