/*
 * A list limited to PageLink and its subclasses that keeps the document given to its constructor
 * in _pdfDoc.
 */
namespace EvreVik.PDFtoText.Converter.Trial {

using PageLinks;
using System;
using System.Collections;
using System.Collections.Generic;

[System.Reflection.DefaultMember("Item")]
internal class PageLinkCollection<T> : System.Collections.Generic.List<T> where T : PageLink {
  private PdfLibrary.NativeDocument _pdfDoc;
  
  internal PageLinkCollection(PdfLibrary.NativeDocument wrapper) {
    _pdfDoc = wrapper;
  }
}

}
