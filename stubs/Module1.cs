// Stand-in for the native PDF engine, which is not part of this project: the static calls that the
// wrapper classes make, in both of their name sets, over the plain document model of
// NativeModel.cs. A pointer handed out is a block of native memory mapped to its model object;
// strings are native copies. Rendering does not draw: the device context is never touched.

using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using NativeThumbnails;
using NativeDocuments;
using NativeOutlineItems;
using NativeElementHandles;
using NativeModel;
using NativeStructs;
using NativeSources;
using RenderDocument = NativeRenderDocuments.NativeRenderDocument;
using NativePage = NativeLibrary.NativePage;
using NativeOutline = NativeOutlines.NativeOutline;
internal static unsafe class Module1
{
  private static readonly Dictionary<IntPtr, object> objects = new Dictionary<IntPtr, object>();
  private static T* Hand<T>(object model) where T : unmanaged
  {
    if(model == null)
      return null;
    IntPtr pointer = Marshal.AllocHGlobal(IntPtr.Size);
    lock(objects)
      objects[pointer] = model;
    return (T*)pointer;
  }
  private static M Get<M>(void* pointer)
  {
    lock(objects)
      return (M)objects[(IntPtr)pointer];
  }
  private static void Forget(void* pointer)
  {
    lock(objects)
      objects.Remove((IntPtr)pointer);
  }
  private static char* Chars(string text) => (char*)Marshal.StringToHGlobalUni(text);
  private static sbyte* Bytes(string text) => (sbyte*)Marshal.StringToHGlobalAnsi(text);
  internal static void delete(void* pointer)
  {
    Forget(pointer);
    Marshal.FreeHGlobal((IntPtr)pointer);
  }
  internal static void lz(NativePair* target, NativePair* source) => *target = *source;
  // The document, read through a read callback (buffer, origin, offset, count) in blocks from the
  // start, as a native reader does; length is the document's size in bytes.
  internal static void* OpenDocument(void* read, int length)
  {
    var callback = (delegate* unmanaged[Cdecl]<byte*, int, int, int, void>)read;
    byte[] bytes = new byte[length];
    fixed(byte* buffer = bytes)
      for(int offset = 0; offset < length; offset += 4096)
        callback(buffer + offset, 1, offset, Math.Min(4096, length - offset));
    return Hand<NativeDocument>(DocumentModel.Parse(Encoding.UTF8.GetString(bytes)));
  }
  // Document: pages, outline items, named destinations, page numbers.
  internal static NativeThumbnail* rs(NativeDocument* d, int index) => Hand<NativeThumbnail>(Get<DocumentModel>(d).PageAt(index));
  internal static NativeRender* age(RenderDocument* d, int index) => Hand<NativeRender>(Get<DocumentModel>(d).PageAt(index));
  internal static NativeOutlineItem* Outline(NativeDocument* d, int id) => Hand<NativeOutlineItem>(OutlineOf(d, id));
  internal static NativeOutline* Outline(RenderDocument* d, int id) => Hand<NativeOutline>(OutlineOf(d, id));
  internal static NativeHandleStruct* Destination(NativeDocument* d, string name) => Hand<NativeHandleStruct>(Get<DocumentModel>(d).Destination(name));
  internal static NativePage* Destination(RenderDocument* d, string name) => Hand<NativePage>(Get<DocumentModel>(d).Destination(name));
  internal static int se(NativeDocument* d, int pageId) => Get<DocumentModel>(d).PageNumber(pageId);
  internal static int PageNumber(RenderDocument* d, int pageId) => Get<DocumentModel>(d).PageNumber(pageId);
  private static OutlineModel OutlineOf(void* d, int id) =>
    Get<DocumentModel>(d).Outlines.TryGetValue(id, out OutlineModel outline) ? outline : null;
  // Render: a page that exists succeeds and reports (page, true) to the finished callback.
  internal static int rr(NativeDocument* d, int page, int hdc, int width, int height, double resolution, bool flag, void* finished, bool option) => Render(d, page, finished);
  internal static int agd(RenderDocument* d, int page, int hdc, int width, int height, double resolution, bool flag, void* finished, bool option) => Render(d, page, finished);
  private static int Render(void* d, int page, void* finished)
  {
    if(Get<DocumentModel>(d).PageAt(page) == null)
      return 1;
    if(finished != null)
      ((delegate* unmanaged[Cdecl]<int, byte, void>)finished)(page, 1);
    return 0;
  }
  // Page.
  private static PageModel Page(void* page) => Get<PageModel>(page);
  internal static void rk(NativeThumbnail* page) => Page(page);
  internal static void afw(NativeRender* page) => Page(page);
  internal static int ri(NativeThumbnail* page) => Page(page).Index;
  internal static int afu(NativeRender* page) => Page(page).Index;
  internal static void rh(NativeThumbnail* page) => Forget(page);
  internal static void aft(NativeRender* page) => Forget(page);
  internal static int od(NativeThumbnail* page) => Page(page).Elements.Count;
  internal static int acr(NativeRender* page) => Page(page).Elements.Count;
  internal static char* rj(NativeThumbnail* page, int left, int top, int right, int bottom) => Chars(Page(page).TextIn(left, top, right, bottom));
  internal static char* afv(NativeRender* page, int left, int top, int right, int bottom) => Chars(Page(page).TextIn(left, top, right, bottom));
  internal static sbyte* oh(NativeThumbnail* page) => Bytes(Page(page).Text);
  internal static sbyte* acv(NativeRender* page) => Bytes(Page(page).Text);
  internal static int og(NativeThumbnail* page) => Page(page).Rotation;
  internal static int acu(NativeRender* page) => Page(page).Rotation;
  internal static double oe(NativeThumbnail* page) => Page(page).Width;
  internal static double acs(NativeRender* page) => Page(page).Width;
  internal static double of(NativeThumbnail* page) => Page(page).Height;
  internal static double act(NativeRender* page) => Page(page).Height;
  internal static char* ob(NativeThumbnail* page) => Chars(Page(page).Text);
  internal static char* acp(NativeRender* page) => Chars(Page(page).Text);
  internal static bool oc(NativeThumbnail* page, int x, int y) => Page(page).Words.Exists(w => w.Contains(x, y));
  internal static bool acq(NativeRender* page, int x, int y) => Page(page).Words.Exists(w => w.Contains(x, y));
  internal static void oa(NativeThumbnail* page, void* writer) => Write(page, writer);
  internal static void aco(NativeRender* page, void* writer) => Write(page, writer);
  internal static NativeSource* Element(NativeThumbnail* page, int index) => Hand<NativeSource>(Page(page).Elements[index]);
  internal static NativeElement* Element(NativeRender* page, int index) => Hand<NativeElement>(Page(page).Elements[index]);
  private static void Write(void* page, void* writer)
  {
    string text = Page(page).Text;
    char* chars = Chars(text);
    try { ((delegate* unmanaged[Cdecl]<char*, int, void>)writer)(chars, text.Length); }
    finally { Marshal.FreeHGlobal((IntPtr)chars); }
  }
  // Outline item.
  private static OutlineModel Item(void* item) => Get<OutlineModel>(item);
  internal static int ol(NativeOutlineItem* item) => Item(item).Children.Count;
  internal static int acz(NativeOutline* item) => Item(item).Children.Count;
  internal static int om(NativeOutlineItem* item, int index) => Item(item).Children[index - 1];
  internal static int ada(NativeOutline* item, int index) => Item(item).Children[index - 1];
  internal static int oo(NativeOutlineItem* item) => Item(item).PageId;
  internal static int adb(NativeOutline* item) => Item(item).PageId;
  internal static int ok(NativeOutlineItem* item) => Item(item).Kind;
  internal static int acy(NativeOutline* item) => Item(item).Kind;
  internal static NativeHandleStruct* op(NativeOutlineItem* item) => Hand<NativeHandleStruct>(Item(item).Target);
  internal static NativePage* adc(NativeOutline* item) => Hand<NativePage>(Item(item).Target);
  internal static char* oj(NativeOutlineItem* item) => Chars(Item(item).Title);
  internal static char* acx(NativeOutline* item) => Chars(Item(item).Title);
  // Destination.
  private static DestinationModel Dest(void* destination) => Get<DestinationModel>(destination);
  internal static void nh(NativeHandleStruct* destination) => Forget(destination);
  internal static void abv(NativePage* destination) => Forget(destination);
  internal static int ni(NativeHandleStruct* destination) => Dest(destination).Kind;
  internal static int abw(NativePage* destination) => Dest(destination).Kind;
  internal static double nj(NativeHandleStruct* destination) => Dest(destination).X;
  internal static double abx(NativePage* destination) => Dest(destination).X;
  internal static double nk(NativeHandleStruct* destination) => Dest(destination).Height;
  internal static double aby(NativePage* destination) => Dest(destination).Height;
  internal static double nl(NativeHandleStruct* destination) => Dest(destination).Y;
  internal static double abz(NativePage* destination) => Dest(destination).Y;
  internal static double nm(NativeHandleStruct* destination) => Dest(destination).Width;
  internal static double aca(NativePage* destination) => Dest(destination).Width;
  internal static double nn(NativeHandleStruct* destination) => Dest(destination).Zoom;
  internal static double acb(NativePage* destination) => Dest(destination).Zoom;
  internal static bool no(NativeHandleStruct* destination) => Dest(destination).Visible;
  internal static bool acc(NativePage* destination) => Dest(destination).Visible;
  internal static bool np(NativeHandleStruct* destination) => Dest(destination).Locked;
  internal static bool acd(NativePage* destination) => Dest(destination).Locked;
  internal static bool nq(NativeHandleStruct* destination) => Dest(destination).Hidden;
  internal static bool ace(NativePage* destination) => Dest(destination).Hidden;
  // Link / layout node and its element.
  private static ElementModel Node(void* node) => Get<ElementModel>(node);
  internal static NativeElementHandle* nz(NativeSource* node) => Hand<NativeElementHandle>(Node(node));
  internal static NativeNode* acn(NativeElement* node) => Hand<NativeNode>(Node(node));
  internal static double nv(NativeSource* node) => Node(node).Left;
  internal static double acj(NativeElement* node) => Node(node).Left;
  internal static double nw(NativeSource* node) => Node(node).Right;
  internal static double ack(NativeElement* node) => Node(node).Right;
  internal static double nx(NativeSource* node) => Node(node).Top;
  internal static double acl(NativeElement* node) => Node(node).Top;
  internal static double ny(NativeSource* node) => Node(node).Bottom;
  internal static double acm(NativeElement* node) => Node(node).Bottom;
  internal static int nr(NativeElementHandle* element) => Node(element).Kind;
  internal static int acf(NativeNode* element) => Node(element).Kind;
  internal static sbyte* nu(NativeElementHandle* element) => Bytes(Node(element).Text);
  internal static char* aci(NativeNode* element) => Chars(Node(element).Text);
  internal static sbyte* ns(NativeElementHandle* element) => Bytes(Node(element).Name);
  internal static sbyte* acg(NativeNode* element) => Bytes(Node(element).Name);
  internal static NativeHandleStruct* nt(NativeElementHandle* element) => Hand<NativeHandleStruct>(Node(element).Target);
  internal static NativePage* ach(NativeNode* element) => Hand<NativePage>(Node(element).Target);
}
