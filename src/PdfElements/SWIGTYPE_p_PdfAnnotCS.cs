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
  /// Enum.ToObject does not check the value, so a native code outside ElementKind still converts
  /// instead of throwing.
  /// </summary>
  public unsafe PdfEnums.ElementKind Kind {
    get {
      int kind = Module1.acf(nativeElement);
      return (PdfEnums.ElementKind)System.Enum.ToObject(typeof(PdfEnums.ElementKind), kind);
    }
  }
}

}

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
      // Built once and cached, so later reads never call native code.
      if (text == null) {
        text = new string(Module1.aci(Module1.acn(nativeText))); }      
      return text;
    }
  }
}

}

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
      // Cached once found. A direct page reference wins over a name. If neither exists, the result
      // stays null and the next read tries again.
      if (destination == null) {
        sbyte* name = Module1.acg(nativeElement);
        if (Module1.ach(nativeElement) != null) {
          destination = new PageInfos.PageInfo(Module1.ach(nativeElement));
        }
        else if (name != null) {
          string targetName = new string(name);
          destination = ResolveNamedDestination(targetName);
        }
      }
      return destination;
    }
  }
}

}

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
      // Kinds 0 and 1 become LinkAction, 3 becomes TextElement, and any other kind the plain base.
      // The choice is made once and cached.
      if (element == null) {
        int kind = Module1.acf(Module1.acn(nativeLink));
        switch (kind) {
          case 0:
          case 1:
          element = new PdfLinks.LinkAction(nativeLink, document);
          break;
          
          case 3:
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
      // Recomputed on every read. Each extent is the difference of two native edges, truncated
      // after subtracting: edges 10.7 and 50.2 give origin 10 and size (int)39.5 = 39.
      System.Drawing.Rectangle area = new System.Drawing.Rectangle((int)Module1.acj(nativeLink), (int)Module1.acl(nativeLink), (int)(Module1.ack(nativeLink) - Module1.acj(nativeLink)), (int)(Module1.acm(nativeLink) - Module1.acl(nativeLink)));
      return area;
    }
  }
  
  
  [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
  protected virtual void Dispose([ MarshalAs(UnmanagedType.U1) ] bool disposing) {
  }
}

}

namespace Outlines {

using System;
using System.Runtime.InteropServices;

internal partial class OutlineItem {
  private string title;
  private unsafe NativeOutlines.NativeOutline* nativeOutline;
  private PdfLibrary.NativeDocument document;
  private PageInfos.PageInfo destination;
  private System.Collections.Generic.IList<OutlineItem> children;
  
  internal unsafe OutlineItem(int id, PdfLibrary.NativeDocument ownerDocument) {
    nativeOutline = Module1.Outline(ownerDocument.nativeDocument, id);
    document = ownerDocument;
  }
  private unsafe void LoadChildren() {
    if (children == null) {
      children = new EvreVik.PDFtoText.Converter.Trial.OutlineItemCollection<OutlineItem>();
      // Child indices run from 1 up to and including the count. A null outline yields no children.
      for (int index = 1; index <= ((nativeOutline != null) ? Module1.acz(nativeOutline) : 0); index++) {
        int childId = Module1.ada(nativeOutline, index);
        children.Add(new OutlineItem(childId, document));
      }
    }
  }
  
  private unsafe void DetachNative() {
    nativeOutline = null; }
  
  private unsafe int GetChildId(int index) {
    return Module1.ada(nativeOutline, index);
  }
  
  public unsafe int GetPageNumber() {
    int pageId = Module1.adb(nativeOutline);
    return document.GetPageNumber(pageId);
  }
  
  public unsafe PdfEnums.ElementKind GetStyle() {
    int style = Module1.acy(nativeOutline);
    return (PdfEnums.ElementKind)System.Enum.ToObject(typeof(PdfEnums.ElementKind), style);
  }
  
  public unsafe PageInfos.PageInfo Destination {
    get {
      if (destination == null) {
        destination = new PageInfos.PageInfo(Module1.adc(nativeOutline)); }      
      return destination;
    }
  }
  
  public unsafe int ChildCount {
    get {
      return (nativeOutline != null) ? Module1.acz(nativeOutline) : 0; }    
  }
  
  public System.Collections.Generic.IList<OutlineItem> Children {
    get {
      if (children == null) {
        LoadChildren(); }      
      return children;
    }
  }
  
  public unsafe string Title {
    get {
      // The native buffer is copied into the string before it is freed. This happens only on the
      // first read.
      if (title == null) {
        char* chars = Module1.acx(nativeOutline);
        title = new string(chars);
        Module1.delete((void*)chars);
      }
      return title;
    }
  }
  
  
  [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
  protected virtual unsafe void Dispose([ MarshalAs(UnmanagedType.U1) ] bool disposing) {
    // On the finalizer path only the pointer is cleared; nothing native is freed here.
    if (!disposing) {
      nativeOutline = null;
    }
  }
}

}

namespace EvreVik.PDFtoText.Converter.Trial {

using Outlines;
using System;
using System.Collections;
using System.Collections.Generic;

[System.Reflection.DefaultMember("Item")]
internal class OutlineItemCollection<T> : System.Collections.Generic.List<T> {
  
}

}

namespace LinkRegions {

using System;
using System.Runtime.InteropServices;

internal class LinkRegion {
  private System.Drawing.Rectangle area;
  private int pageNumber;
  
  
  public System.Drawing.Rectangle Area {
    get {
      return area;
    }
  }
  
  public int PageNumber {
    get {
      return pageNumber;
    }
  }
}

}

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
