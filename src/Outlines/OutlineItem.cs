/*
 * Wraps one native outline entry, looked up by id in its document, and reads its title, page,
 * style, destination and children through Module1 calls. The title, destination and child list are
 * fetched on first access and cached. Children become new OutlineItems that share this item's
 * document, so the tree is walked lazily, one level at a time.
 */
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
      // Child positions are 1-based, so a count of 2 asks for the ids at 1 and 2; with no native
      // outline the bound is 0 and the list stays empty.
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
    return (PdfEnums.ElementKind)style;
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
      if (title == null) {
        // The native text is copied into a managed string before Module1.delete frees it. Because
        // the title is then cached, the buffer is fetched and freed only on the first read.
        char* chars = Module1.acx(nativeOutline);
        title = new string(chars);
        Module1.delete(chars);
      }
      return title;
    }
  }
  
  
  [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
  protected virtual unsafe void Dispose([ MarshalAs(UnmanagedType.U1) ] bool disposing) {
    // Only a call with disposing false clears the native pointer; a call with true leaves it as it
    // is.
    if (!disposing) {
      nativeOutline = null;
    }
  }
}

}
