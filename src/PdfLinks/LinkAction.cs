/*
 * A link element whose Destination is resolved once and cached. A direct native target is
 * preferred; otherwise the element's name is looked up as a named destination in the owning
 * document. With neither, Destination stays null and is tried again on the next read.
 */
namespace PdfLinks {

using System;
using System.Runtime.InteropServices;

internal partial class LinkAction : PdfElements.ElementBase {
  private unsafe NativeElement* nativeAction;
  private PageInfos.PageInfo destination;
  private string linkName;
  internal unsafe LinkAction(NativeElement* element, PdfLibrary.NativeDocument ownerDocument) : base(element, ownerDocument) {
    nativeAction = element;
  }
  
  
  private PageInfos.PageInfo ResolveNamedDestination(string name) {
    return document.GetNamedDestination(name);
  }
  
  public unsafe PageInfos.PageInfo Destination {
    get {
      if (destination == null) {
        sbyte* name = Module1.acg(nativeElement);
        if (Module1.ach(nativeElement) != null) {
          destination = new PageInfos.PageInfo(Module1.ach(nativeElement));
        }
        else if (name != null) {
          destination = ResolveNamedDestination(new string(name));
        }
      }
      return destination;
    }
  }
}

}
