namespace PdfLibrary
{
    /// <summary>
    /// The document that outline items and links belong to; it looks up named destinations and
    /// page numbers in the native document.
    /// </summary>
    internal class NativeDocument
    {
        internal unsafe NativeRenderDocuments.NativeRenderDocument* nativeDocument;
        internal unsafe NativeDocument(NativeRenderDocuments.NativeRenderDocument* document)
        {
            this.nativeDocument = document;
        }
        /// <summary>
        /// The named destination; its getters return defaults when the document has no such name.
        /// </summary>
        internal unsafe PageInfos.PageInfo GetNamedDestination(string name)
        {
            return new PageInfos.PageInfo(Module1.Destination(this.nativeDocument, name));
        }
        /// <summary>
        /// The 1-based number of the page with this id, or 0 when the document has none.
        /// </summary>
        internal unsafe int GetPageNumber(int pageId)
        {
            return Module1.PageNumber(this.nativeDocument, pageId);
        }
    }
}
