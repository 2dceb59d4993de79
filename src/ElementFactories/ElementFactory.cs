using NativeDocuments;
using NativeHandles;
namespace ElementFactories
{
    /// <summary>
    /// The document that outline items and page elements belong to; it looks up named
    /// destinations in the native document.
    /// </summary>
    internal class ElementFactory
    {
        internal unsafe NativeDocument* nativeDocument;
        internal unsafe ElementFactory(NativeDocument* document)
        {
            this.nativeDocument = document;
        }
        /// <summary>
        /// The named destination; its getters return defaults when the document has no such name.
        /// </summary>
        internal unsafe NativeHandle GetNamedDestination(string name)
        {
            return new NativeHandle(Module1.Destination(this.nativeDocument, name));
        }
    }
}
