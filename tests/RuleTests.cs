/*
 * Checks the rules the wrappers keep at their edges: pages the engine lacks, reuse of rendered
 * bitmaps and the events rendering raises, element kinds and targets outside the usual ones,
 * outline items with no target or no entry, the origin codes of the read callback, and edge values
 * of the utility types. Edges is a one-page document that hits each element branch once.
 * ForwardOnly is a memory stream that says it cannot seek.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using CallbackReaders;
using ContainerElements;
using Document;
using Layout;
using ElementFactories;
using NativeModel;
using Outline;
using Outlines;
using PageLinks;
using PdfPages;
using Xunit;
using NativeDocuments;
using RenderDocument = NativeRenderDocuments.NativeRenderDocument;
// The rules, branches and error paths that those parts rest on.
public unsafe class RuleTests
{
  // Elements: direct and named target, no target, unknown name, and kinds outside the known ones.
  private const string Edges = @"page 7 100 200 0
element 0 0 0 1 1 top chapter
element 1 0 0 1 1 - -
element 1 0 0 1 1 - missing
element -1 0 0 1 1 - -
element 4 0 0 1 1 - -
dest top 4 1 2 3 4 1.5 1 0 1
dest chapter 2 5 6 7 8 2 0 1 0
outline 0 - 7 0 - Root
";

  /// <summary>
  /// Keeps its bytes but reports CanSeek as false, so the reader's handling of streams that cannot
  /// seek can be tested.
  /// </summary>
  private sealed class ForwardOnly : MemoryStream
  {
    public ForwardOnly(byte[] bytes) : base(bytes) { }
    public override bool CanSeek => false;
  }

  [Fact]
  public void PagesAreFetchedAgainUntilTheEngineHasThem()
  {
    // The document has only page 0, so index 1 names a page the engine does not have yet.
    void* native = Documents.Open("page 1 100 100 0\n");
    PdfDocument a = new PdfDocument((NativeDocument*)native, 1);
    PdfPage b = new PdfPage((RenderDocument*)native, 1);
    // A missing page gives false for hit tests and null for every render, rather than throwing.
    Assert.Equal((false, false), (a.HasContentAt(5, 5), b.HitTest(5, 5)));
    Assert.Equal((null, null, null, null), (a.RenderBitmap(3, 3), a.RenderPage(3, 3), b.RenderCachedBitmap(3, 3), b.RenderBitmap(3, 3)));
    // Reaches Module1's private map from native pointers to model objects, so a page can be added
    // without going through the wrappers.
    var objects = (Dictionary<IntPtr, object>)typeof(Module1).GetField("objects", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
    PageModel page = new PageModel { Id = 2, Index = 1, Width = 100, Height = 100 };
    page.Words.Add(new WordModel { Right = 10, Bottom = 10, Text = "late" });
    ((DocumentModel)objects[(IntPtr)native]).Pages.Add(page);
    // The same wrappers now find the page, which shows they ask the engine again instead of
    // keeping the earlier miss; the word spans 0 to 10, so point 5,5 lies inside it.
    Assert.Equal((true, true), (a.HasContentAt(5, 5), b.HitTest(5, 5)));
    Assert.Equal((new Size(3, 3), new Size(3, 3)), (a.RenderBitmap(3, 3).Size, b.RenderCachedBitmap(3, 3).Size));
  }

  [Fact]
  public void RenderedBitmapIsReusedOnlyAtTheSameSizeAndEverySubscriberHearsOfIt()
  {
    void* native = Documents.Open();
    List<(int, bool)> heard = new List<(int, bool)>();
    PdfDocument a = new PdfDocument((NativeDocument*)native, 0);
    a.RenderThumbnailFinished += (page, completed) => heard.Add((page, completed));
    a.RenderThumbnailFinished += (page, completed) => heard.Add((page, completed));
    Bitmap first = a.RenderBitmap(4, 4);
    Assert.Same(first, a.RenderBitmap(4, 4));
    Assert.NotSame(first, a.RenderBitmap(4, 5));
    // The first call asks for 4×5 again and gets the bitmap just made; only the 5×5 call renders.
    Assert.NotSame(a.RenderBitmap(4, 5), a.RenderBitmap(5, 5));
    PdfPage b = new PdfPage((RenderDocument*)native, 0);
    b.RenderThumbnailFinished += (page, completed) => heard.Add((page, completed));
    first = b.RenderCachedBitmap(4, 4);
    Assert.Same(first, b.RenderCachedBitmap(4, 4));
    Assert.NotSame(first, b.RenderCachedBitmap(5, 4));
    // The eight events add up as follows: set A renders three times (4×4, 4×5, 5×5), each heard by
    // two subscribers, and set B renders twice (4×4, 5×4), heard by one; calls served by a reused
    // bitmap raise nothing.
    Assert.Equal(System.Linq.Enumerable.Repeat((0, true), 8), heard);
  }

  [Fact]
  public void ElementsChooseTheirKindAndTarget()
  {
    void* native = Documents.Open(Edges);
    ElementFactory factory = new ElementFactory((NativeDocument*)native);
    NativeThumbnails.NativeThumbnail* thumbnail = Module1.rs((NativeDocument*)native, 0);
    ContainerElement Container(int index) => (ContainerElement)new LayoutNode(Module1.Element(thumbnail, index), factory).Element;
    // Element 0 has both a direct target and a name and takes the direct one (X 1, not chapter's
    // 5). Element 1 has neither and gets no destination. Element 2 names a destination that does
    // not exist and gets a default of type 1 at X 0 rather than null.
    Assert.Equal((1d, null, 1, 0d), (Container(0).Destination.XCoordinate, Container(1).Destination, Container(2).Destination.HandleType, Container(2).Destination.XCoordinate));
    // Kinds -1 and 4 both fall back to the plain PageElement.
    Assert.Equal((typeof(Elements.PageElement), typeof(Elements.PageElement)), (new LayoutNode(Module1.Element(thumbnail, 3), factory).Element.GetType(), new LayoutNode(Module1.Element(thumbnail, 4), factory).Element.GetType()));
    PdfLibrary.NativeDocument document = new PdfLibrary.NativeDocument((RenderDocument*)native);
    NativeRender* page = Module1.age((RenderDocument*)native, 0);
    PdfLinks.LinkAction Link(int index) => (PdfLinks.LinkAction)new PageLink(Module1.Element(page, index), document).Element;
    Assert.Equal((1d, null, 1, 0d), (Link(0).Destination.MediaBoxWidth, Link(1).Destination, Link(2).Destination.Rotation, Link(2).Destination.MediaBoxWidth));
    PdfElements.ElementBase other = new PageLink(Module1.Element(page, 4), document).Element;
    // Set B keeps the unknown kind 4 as a plain ElementBase with its number intact.
    Assert.Equal((typeof(PdfElements.ElementBase), (PdfEnums.ElementKind)4), (other.GetType(), other.Kind));
  }

  [Fact]
  public void OutlineWithoutTargetOrItemGivesDefaults()
  {
    void* native = Documents.Open(Edges);
    NativeBindings root = new NativeBindings(0, new ElementFactory((NativeDocument*)native));
    // The Edges root outline has no target, so its handle holds defaults: type 1, X 0, not
    // visible; its page id 7 is the first page, giving page number 1.
    Assert.Equal((1, 0d, false, 1, 0), (root.Handle.HandleType, root.Handle.XCoordinate, root.Handle.IsVisible, root.GetPageNumber(), root.Children.Count));
    NativeBindings absent = new NativeBindings(99, new ElementFactory((NativeDocument*)native));
    // An id with no outline entry gives an empty item instead of throwing.
    Assert.Equal((0, 0), (absent.ChildCount, absent.Children.Count));
    OutlineItem item = new OutlineItem(0, new PdfLibrary.NativeDocument((RenderDocument*)native));
    Assert.Equal((1, 0d, false, 1), (item.Destination.Rotation, item.Destination.MediaBoxWidth, item.Destination.IsRotated, item.GetPageNumber()));
    OutlineItem missing = new OutlineItem(99, new PdfLibrary.NativeDocument((RenderDocument*)native));
    Assert.Equal((0, 0), (missing.ChildCount, missing.Children.Count));
  }

  [Fact]
  public void ReaderSeeksByOriginAndRefusesStreamsThatCannotSeek()
  {
    byte[] bytes = { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9 };
    byte* buffer = stackalloc byte[2];
    CallbackBinaryReader seekable = new CallbackBinaryReader(new MemoryStream(bytes));
    using(CallbackBinaryReader reader = seekable)
    {
      // The callback takes a buffer, an origin code, an offset and a count.
      var read = (delegate* unmanaged[Cdecl]<byte*, int, int, int, void>)reader.GetCallbackPointer();
      read(buffer, 1, 3, 2);
      // Origin 1 counts from the start: offset 3 reads bytes 3 and 4 and leaves the position at 5.
      Assert.Equal((3, 4), (buffer[0], buffer[1]));
      read(buffer, -1, -4, 1);
      // Origin -1 counts from the end: 10 - 4 gives byte 6 and leaves the position at 7.
      Assert.Equal(6, buffer[0]);
      read(buffer, 0, -5, 1);
      // Origin 0 counts from the current position: 7 - 5 gives byte 2.
      Assert.Equal(2, buffer[0]);
      // A read past the end gives the bytes that remain.
      read(buffer, 1, 9, 2);
      // Offset 9 from the start leaves only one byte, so only buffer[0] is filled.
      Assert.Equal(9, buffer[0]);
    }
    // Disposing the reader frees its callback GCHandle.
    Assert.False(Documents.Held(seekable, "callbackHandle"));
    using(CallbackBinaryReader reader = new CallbackBinaryReader(new ForwardOnly(bytes)))
    {
      var read = (delegate* unmanaged[Cdecl]<byte*, int, int, int, void>)reader.GetCallbackPointer();
      read(buffer, 1, 0, 2);
      // Offset 0 from the start is where the fresh stream already stands, so this read succeeds
      // and fills bytes 0 and 1.
      Assert.Equal(1, buffer[1]);
      // On this stream, asking for offset 5 from the start throws.
      Assert.Throws<InvalidOperationException>(() => read(buffer, 1, 5, 1));
    }
  }

  [Fact]
  public void UtilityEdges()
  {
    // A range lying wholly inside another still overlaps it.
    Assert.True(new DoubleRange(2, 3).Overlaps(new DoubleRange(0, 10)));
    // Ranges with a gap between them do not overlap, and ContainsRange needs the whole range
    // inside, so 2..4 is not within 1..3.
    Assert.False(new DoubleRange(0, 1).Overlaps(new DoubleRange(1.5, 2)) || new DoubleRange(1, 3).ContainsRange(new DoubleRange(2, 4)));
    // Equality is exact with no tolerance, and a range never equals a point.
    Assert.Equal((true, false, false), (new DoubleRange(0, 1) == new DoubleRange(0, 1), new DoubleRange(0, 1).Equals(new DoubleRange(0, 1.0000001)), new DoubleRange(0, 1).Equals(new DoublePoint(0, 1))));
    DoublePoint quotient = new DoublePoint(1, -1) / 0;
    // Division by zero follows floating-point rules and gives infinities with the signs of the
    // coordinates; DistanceTo gives 5 for the 3-4 right triangle.
    Assert.Equal((5d, double.PositiveInfinity, double.NegativeInfinity), (new DoublePoint(0, 0).DistanceTo(new DoublePoint(3, 4)), quotient.X, quotient.Y));
    Container container = new Container();
    LayoutItem item = new LayoutItem(3, new Rectangle(1, 2, 3, 4));
    container.Add(item);
    LayoutItem copy = new LayoutItem(item);
    // The copy keeps the ID and bounds but not the parent.
    Assert.Equal((3, new Rectangle(1, 2, 3, 4), null), (copy.ID, copy.Bounds(), copy.Parent));
    byte[] bytes = { 1, 2, 3 };
    ByteSegment segment = new ByteSegment(bytes, 1, 2);
    bytes[2] = 0xAB;
    // The segment reads the array when ToArray runs, so a change made after construction shows up.
    Assert.Equal(new byte[] { 2, 0xAB }, segment.ToArray());
    // Offset 2 with count 2 reaches past the end of the 3-byte array, which throws
    // ArgumentException.
    Assert.Throws<ArgumentException>(() => new ByteSegment(bytes, 2, 2).ToArray());
  }
}
