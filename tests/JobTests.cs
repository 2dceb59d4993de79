/*
 * Runs one test for each part of the library over the Sample document, once through set A
 * (PdfDocument, ElementFactory, NativeBindings, LayoutNode) and once through set B (PdfPage,
 * PdfLibrary.NativeDocument, OutlineItem, PageLink). Paired tests assert the same values under
 * each set's own names, so the two sets can be checked against each other. Each test reaches the
 * engine by casting the native document pointer to the struct type that its set expects.
 */
using System;
using System.Drawing;
using System.IO;
using System.Text;
using ContainerElements;
using Document;
using Layout;
using ElementFactories;
using Outline;
using Outlines;
using PageLinks;
using PdfPages;
using Xunit;
using NativeDocuments;
using RenderDocument = NativeRenderDocuments.NativeRenderDocument;
// One test for each part of the library, through set A and set B.
public unsafe class JobTests
{
  /// <summary>
  /// xUnit builds a new instance for each test, so every test gets its own freshly opened copy of
  /// Sample.
  /// </summary>
  private readonly void* native = Documents.Open();

  [Fact]
  public void PageA()
  {
    // Reads PlainText on a wrapper that has had no other call, so the result cannot lean on state
    // that an earlier call left behind.
    using(PdfDocument fresh = new PdfDocument((NativeDocument*)native, 0))
      Assert.Equal("Hello world", fresh.PlainText);
    PdfDocument page = new PdfDocument((NativeDocument*)native, 0);
    using(page)
    {
      // The expected values come straight from page 10 of Sample: its sizes in tenths of a
      // millimetre, its rotation of 90 and its four elements.
      Assert.Equal((2100d, 2970d, 90, 4), (page.Width, page.Height, page.Rotation, page.ElementCount));
      // The rectangle ends at 620, so only "Hello" (200 to 600) lies wholly inside it; "world"
      // starts at 650 and is left out.
      Assert.Equal(("Hello world", "Hello", "Hello world"), (page.Text, page.ExtractText(new Rectangle(0, 0, 620, 300)), page.PlainText));
      Assert.True(page.HasContentAt(300, 250));
      // 620 falls in the gap between Hello's right edge at 600 and world's left edge at 650.
      Assert.False(page.HasContentAt(620, 250));
      Assert.Equal(new Size(30, 40), page.RenderBitmap(30, 40).Size);
      // The expected sizes match the page in inches at the given dots per inch, cut to whole
      // pixels: 2100 / 254 × 96 = 793.7 gives 793, and 2970 / 254 × 96 = 1122.5 gives 1122; at 72
      // the same sums give 595 and 841.
      Assert.Equal(new Size(793, 1122), page.RenderScaled(96).Size);
      Assert.Equal(new Size(595, 841), page.RenderScaledOptions(72, true).Size);
      Assert.Equal(new Size(5, 6), page.RenderSized(5, 6, true).Size);
      Assert.Equal(new Size(7, 8), page.RenderPage(7, 8).Size);
      // The explicit Dispose is followed by the using block's own, so a second Dispose must not
      // throw.
      page.Dispose();
    }
    // After disposal the GCHandle behind the render callback must have been freed.
    Assert.False(Documents.Held(page, "renderCallbackHandle"));
  }

  [Fact]
  public void PageB()
  {
    using(PdfPage fresh = new PdfPage((RenderDocument*)native, 0))
      Assert.Equal("Hello world", fresh.Metadata);
    // Repeats PageA under set B's names, with the same expected values.
    PdfPage page = new PdfPage((RenderDocument*)native, 0);
    using(page)
    {
      Assert.Equal((2100d, 2970d, 90, 4), (page.WidthPoints, page.HeightPoints, page.Rotation, page.ElementCount));
      Assert.Equal(("Hello world", "Hello", "Hello world"), (page.Text, page.GetTextIn(new Rectangle(0, 0, 620, 300)), page.Metadata));
      Assert.True(page.HitTest(300, 250));
      Assert.False(page.HitTest(620, 250));
      Assert.Equal(new Size(30, 40), page.RenderCachedBitmap(30, 40).Size);
      Assert.Equal(new Size(793, 1122), page.RenderScaledBitmap(96).Size);
      Assert.Equal(new Size(595, 841), page.RenderScaledBitmapOptions(72, true).Size);
      Assert.Equal(new Size(5, 6), page.RenderBitmapSized(5, 6, true).Size);
      Assert.Equal(new Size(7, 8), page.RenderBitmap(7, 8).Size);
      page.Dispose();
    }
    Assert.False(Documents.Held(page, "renderCallbackHandle"));
  }

  [Fact]
  public void OutlineA()
  {
    NativeBindings root = new NativeBindings(0, new ElementFactory((NativeDocument*)native));
    Assert.Equal(("Contents", 2), (root.Title, root.ChildCount));
    NativeBindings chapter = root.Children[1];
    // Outline item 2 points at page id 20, the second page, hence page number 2; its kind 3 reads
    // as Normal here and as Text in set B.
    Assert.Equal(("Chapter one", PriorityLevels.PriorityLevel.Normal, 2, 0), (chapter.Title, chapter.GetKind(), chapter.GetPageNumber(), chapter.Children.Count));
    // XCoordinate carries the X of destination "chapter", which is 5.
    Assert.Equal(5d, chapter.Handle.XCoordinate);
  }

  [Fact]
  public void OutlineB()
  {
    OutlineItem root = new OutlineItem(0, new PdfLibrary.NativeDocument((RenderDocument*)native));
    Assert.Equal(("Contents", 2), (root.Title, root.ChildCount));
    OutlineItem chapter = root.Children[1];
    Assert.Equal(("Chapter one", PdfEnums.ElementKind.Text, 2, 0), (chapter.Title, chapter.GetStyle(), chapter.GetPageNumber(), chapter.Children.Count));
    Assert.Equal(5d, chapter.Destination.MediaBoxWidth);
  }

  [Fact]
  public void Destinations()
  {
    NativeHandles.NativeHandle handle = new NativeBindings(1, new ElementFactory((NativeDocument*)native)).Handle;
    // The handle carries the "top" dest line field by field: X, Y, width, height and zoom, then
    // the visible, locked and hidden flags and kind 4.
    Assert.Equal((1d, 2d, 3d, 4d, 1.5d), (handle.XCoordinate, handle.YCoordinate, handle.Width, handle.Height, handle.Rotation));
    Assert.Equal((true, false, true, 4), (handle.IsVisible, handle.IsLocked, handle.IsHidden, handle.HandleType));
    PageInfos.PageInfo info = new OutlineItem(1, new PdfLibrary.NativeDocument((RenderDocument*)native)).Destination;
    // The same values again, under set B's PageInfo names.
    Assert.Equal((1d, 2d, 3d, 4d, 1.5d), (info.MediaBoxWidth, info.MediaBoxHeight, info.CropBoxWidth, info.CropBoxHeight, info.UserUnit));
    Assert.Equal((true, false, true, 4), (info.IsRotated, info.IsLandscape, info.IsEncrypted, info.Rotation));
  }

  [Fact]
  public void LayoutNodesA()
  {
    ElementFactory factory = new ElementFactory((NativeDocument*)native);
    NativeThumbnails.NativeThumbnail* thumbnail = Module1.rs((NativeDocument*)native, 0);
    using(new PdfDocument((NativeDocument*)native, thumbnail))
    {
      LayoutNode direct = new LayoutNode(Module1.Element(thumbnail, 0), factory);
      // Element 0 spans 10.7 to 50.2 across and 20 to 60.9 down; the expected rectangle cuts left
      // and top to whole numbers and cuts width and height after subtracting, so 39.5 gives 39 and
      // 40.9 gives 40.
      Assert.Equal(new Rectangle(10, 20, 39, 40), direct.Bounds);
      Assert.Equal(1d, ((ContainerElement)direct.Element).Destination.XCoordinate);
      // Element 1 has no direct target, only the name "chapter", and still yields that
      // destination's X of 5.
      Assert.Equal(5d, ((ContainerElement)new LayoutNode(Module1.Element(thumbnail, 1), factory).Element).Destination.XCoordinate);
      // Element 2 is kind 3 and takes the rest of its line, "A caption", as its text.
      Assert.Equal("A caption", ((TextElements.TextElement)new LayoutNode(Module1.Element(thumbnail, 2), factory).Element).Text);
      // Element 3 is kind 2, which maps to Low.
      Assert.Equal(PriorityLevels.PriorityLevel.Low, new LayoutNode(Module1.Element(thumbnail, 3), factory).Element.ElementType);
    }
  }

  [Fact]
  public void LinksB()
  {
    PdfLibrary.NativeDocument document = new PdfLibrary.NativeDocument((RenderDocument*)native);
    NativeRender* page = Module1.age((RenderDocument*)native, 0);
    using(new PdfPage((RenderDocument*)native, page))
    {
      PageLink direct = new PageLink(Module1.Element(page, 0), document);
      Assert.Equal(new Rectangle(10, 20, 39, 40), direct.Bounds);
      Assert.Equal(PdfEnums.ElementKind.Link, direct.Element.Kind);
      Assert.Equal(1d, ((PdfLinks.LinkAction)direct.Element).Destination.MediaBoxWidth);
      Assert.Equal(5d, ((PdfLinks.LinkAction)new PageLink(Module1.Element(page, 1), document).Element).Destination.MediaBoxWidth);
      Assert.Equal("A caption", ((PdfText.TextElement)new PageLink(Module1.Element(page, 2), document).Element).Text);
      // In set B, kind 2 is kept as the raw number 2.
      Assert.Equal((PdfEnums.ElementKind)2, new PageLink(Module1.Element(page, 3), document).Element.Kind);
    }
  }

  [Fact]
  public void CallbackStreams()
  {
    // The engine may hand over more text than the length it gives: only that length is written.
    void Check(StreamWriter writer, void* write)
    {
      using(writer)
      fixed(char* chars = "Hello world")
      {
        // The writer's stream already holds the page text before the callback is ever called.
        Assert.Equal("Hello world", Encoding.UTF8.GetString(((MemoryStream)writer.BaseStream).ToArray()));
        ((delegate* unmanaged[Cdecl]<char*, int, void>)write)(chars, 5);
        // Given a length of 5, the stream grows by exactly "Hello" and no more.
        Assert.Equal("Hello worldHello", Encoding.UTF8.GetString(((MemoryStream)writer.BaseStream).ToArray()));
      }
      // Disposing the writer frees the GCHandle that keeps it reachable from the callback.
      Assert.False(Documents.Held(writer, "callbackHandle"));
    }
    using(PdfDocument page = new PdfDocument((NativeDocument*)native, 0))
    {
      StreamWriter writer = page.TextWriter;
      Check(writer, ((Streams.CallbackStreamWriter)writer).GetCallbackPointer());
    }
    using(PdfPage page = new PdfPage((RenderDocument*)native, 0))
    {
      StreamWriter writer = page.ContentWriter;
      Check(writer, ((CallbackStreams.CallbackStreamWriter)writer).GetCallbackPointer());
    }
    // The document itself was read through CallbackBinaryReader: a document of over 5000 bytes takes two blocks.
    void* large = Documents.Open("# " + new string('x', 5000) + "\n" + Documents.Sample);
    // Index 1 is the second page, 2970 wide, so the lines read after the first block arrived
    // intact.
    using(PdfDocument page = new PdfDocument((NativeDocument*)large, 1))
      Assert.Equal(2970d, page.Width);
  }

  [Fact]
  public void Utilities()
  {
    DoubleRange range = new DoubleRange(1.2, 3.8);
    // Contains and Overlaps both count the end point 3.8 as inside the range.
    Assert.True(range.Contains(3.8) && range.ContainsRange(new DoubleRange(2, 3)) && range.Overlaps(new DoubleRange(3.8, 5)));
    // ToIntRange(true) rounds inward to 2..3, and ToIntRange(false) rounds outward to 1..4.
    Assert.Equal((2, 3, 1, 4), (range.ToIntRange(true).Min, range.ToIntRange(true).Max, range.ToIntRange(false).Min, range.ToIntRange(false).Max));
    DoublePoint point = new DoublePoint(2.7, -1.7) + new DoublePoint(1, 1);
    Assert.Equal(new DoublePoint(3.7, -0.7), point);
    // Casting to IntPoint cuts toward zero (3.7 to 3, -0.7 to 0), while ToRoundedIntPoint rounds
    // to the nearest whole number (4, -1).
    Assert.Equal((3, 0, 4, -1), (((IntPoint)point).X, ((IntPoint)point).Y, point.ToRoundedIntPoint().X, point.ToRoundedIntPoint().Y));
    Container container = new Container();
    LayoutItem item = new LayoutItem(1, new Rectangle(1, 2, 3, 4));
    item.SetPosition((FloatPoint)point);
    container.Add(item);
    // Adding an item to a container sets that item's Parent.
    Assert.Same(container, item.Parent);
    Assert.Equal(3.7f, container.Items()[0].Position().X);
    // The segment starts at offset 1 and takes 2 bytes, so the leading 1 is skipped.
    Assert.Equal("0A-FF", new ByteSegment(new byte[] { 1, 0x0A, 0xFF }, 1, 2).ToHexString());
  }
}
