/*
 * A page element whose text is read from its native node on first access and kept, so later reads
 * skip the native call.
 */
namespace PdfText {

using System;
using System.Runtime.InteropServices;

internal partial class TextElement : PdfElements.ElementBase {
  private unsafe NativeElement* nativeText;
  private string text;
  
  internal unsafe TextElement(NativeElement* element, PdfLibrary.NativeDocument ownerDocument) : base(element, ownerDocument) {
    nativeText = element;
  }
  
  public unsafe string Text {
    get {
      if (text == null) {
        text = new string(Module1.aci(Module1.acn(nativeText))); }      
      return text;
    }
  }
}

}
