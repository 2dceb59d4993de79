namespace PdfElements {

using System;
using System.Runtime.InteropServices;

internal class ElementBase {
  protected unsafe NativeNode* nativeElement;
  protected PdfLibrary.NativeDocument document;
  
  
  /// <summary>
  /// Stores the pointer that Module1.acn returns for the element, not the element pointer itself.
  /// </summary>
  internal unsafe ElementBase(NativeElement* element, PdfLibrary.NativeDocument ownerDocument) {
    nativeElement = Module1.acn(element);
    document = ownerDocument;
  }
  
  /// <summary>
  /// The cast does not check the value, so a native code outside ElementKind still converts
  /// instead of throwing.
  /// </summary>
  public unsafe PdfEnums.ElementKind Kind {
    get {
      int kind = Module1.acf(nativeElement);
      return (PdfEnums.ElementKind)kind;
    }
  }
}

}
