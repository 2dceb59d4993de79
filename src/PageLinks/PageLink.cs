/*
 * Wraps one native page element for the second name set and gives its bounding rectangle and a
 * typed element object. Element reads the native kind once and builds a LinkAction for Link or
 * Action, a TextElement for Text, or a plain ElementBase otherwise. The result is cached, while
 * Bounds is recomputed on every read.
 */
namespace PageLinks {

using System;
using System.Runtime.InteropServices;

internal class PageLink {
  private unsafe NativeElement* nativeLink;
  private string name;
  private PdfElements.ElementBase element;
  private PdfLibrary.NativeDocument document;
  private System.Drawing.Rectangle bounds;
  
  internal unsafe PageLink(NativeElement* link, PdfLibrary.NativeDocument ownerDocument) {
    nativeLink = link;
    name = null;
    element = null;
    document = ownerDocument;
    bounds = System.Drawing.Rectangle.Empty;
  }
  
  private void Release() {
  }
  
  public unsafe PdfElements.ElementBase Element {
    get {
      if (element == null) {
        int kind = Module1.acf(Module1.acn(nativeLink));
        switch ((PdfEnums.ElementKind)kind) {
          case PdfEnums.ElementKind.Link:
          case PdfEnums.ElementKind.Action:
          element = new PdfLinks.LinkAction(nativeLink, document);
          break;
          
          case PdfEnums.ElementKind.Text:
          element = new PdfText.TextElement(nativeLink, document);
          break;
          
          default:
          element = new PdfElements.ElementBase(nativeLink, document);
          break;
        }
      }
      return element;
    }
  }
  
  public unsafe System.Drawing.Rectangle Bounds {
    get {
      // The edges are cast to int, which truncates toward zero, and width and height are taken
      // from the double differences. For example, left 10.6 and right 40.2 give x 10 and width
      // (int)29.6 = 29.
      return new System.Drawing.Rectangle((int)Module1.acj(nativeLink), (int)Module1.acl(nativeLink), (int)(Module1.ack(nativeLink) - Module1.acj(nativeLink)), (int)(Module1.acm(nativeLink) - Module1.acl(nativeLink)));
    }
  }
  
  
  [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
  protected virtual void Dispose([ MarshalAs(UnmanagedType.U1) ] bool disposing) {
  }
}

}
