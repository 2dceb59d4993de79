// A caller of the library: opens a document in the native engine (its stand-in in stubs/) through
// CallbackBinaryReader, then uses each part of the library through both name sets and prints
// what it returns.

using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;
using CallbackReaders;
using ContainerElements;
using Document;
using Layout;
using ElementFactories;
using NativeHandles;
using Outline;
using Outlines;
using PageLinks;
using PdfPages;
using PageInfos;
internal static unsafe class Program
{
  private static void Main(string[] args)
  {
    // With no arguments the input is sample.txt beside the executable, and the image goes to
    // page.png, a relative path resolved against the current directory.
    string path = args.Length > 0 ? args[0] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "sample.txt");
    string png = args.Length > 1 ? args[1] : "page.png";
    // Every native object below comes from the one pointer that OpenDocument returns, so all page,
    // outline and element work stays inside these using blocks, which keep the stream and reader
    // open.
    using(FileStream stream = File.OpenRead(path))
    using(CallbackBinaryReader reader = new CallbackBinaryReader(stream))
    {
      // The native side reads the document through the reader's callback.
      void* native = Module1.OpenDocument(reader.GetCallbackPointer(), (int)stream.Length);
      // Position shows how far the reads made through the callback during OpenDocument moved the
      // stream.
      Console.WriteLine($"Read {stream.Position} of {stream.Length} bytes through CallbackBinaryReader");
      // The same pointer is reinterpreted as both native document types. C# pointer casts neither
      // check nor convert, so documentA drives the first name set and documentB drives the second.
      var documentA = (NativeDocuments.NativeDocument*)native;
      var documentB = (NativeRenderDocuments.NativeRenderDocument*)native;
      ElementFactory factory = new ElementFactory(documentA);
      PdfLibrary.NativeDocument document = new PdfLibrary.NativeDocument(documentB);
      // Pages, loaded lazily by index.
      using(PdfDocument page = new PdfDocument(documentA, 0))
      {
        Console.WriteLine($"A page: {page.Width} x {page.Height}, rotation {page.Rotation}, {page.ElementCount} elements");
        // Rectangle takes x, y, width and height, so the area is 1200 wide and 350 tall, starting
        // at the origin.
        Console.WriteLine($"  text '{page.Text}', in area '{page.ExtractText(new Rectangle(0, 0, 1200, 350))}', plain '{page.PlainText}'");
        // The cast assumes TextWriter writes into a MemoryStream and throws InvalidCastException
        // otherwise. Disposing the writer at the end of the using also disposes that stream.
        using(StreamWriter writer = page.TextWriter)
          Console.WriteLine($"  TextWriter stream: '{Encoding.UTF8.GetString(((MemoryStream)writer.BaseStream).ToArray())}'");
        Console.WriteLine($"  content at (300, 250): {page.HasContentAt(300, 250)}, at (5, 5): {page.HasContentAt(5, 5)}");
        // The handler is attached before any render call, so a finish report raised by one of the
        // renders below reaches it.
        page.RenderThumbnailFinished += (number, completed) => Console.WriteLine($"  RenderThumbnailFinished: page {number}, completed {completed}");
        Print("RenderBitmap", page.RenderBitmap(210, 297));
        Print("RenderScaled(96)", page.RenderScaled(96));
        Print("RenderScaledOptions(72)", page.RenderScaledOptions(72, true));
        Print("RenderSized", page.RenderSized(105, 148, false));
        // This bitmap is kept, not just printed, because it is also saved. ImageFormat.Png makes
        // Save write PNG whatever the file extension is.
        Bitmap bitmap = page.RenderPage(420, 594);
        Print("RenderPage", bitmap);
        bitmap.Save(png, ImageFormat.Png);
        Console.WriteLine($"  saved {png}");
      }
      // This uses the same page index over documentB, so each line below mirrors one above in the
      // other name set.
      using(PdfPage page = new PdfPage(documentB, 0))
      {
        Console.WriteLine($"B page: {page.WidthPoints} x {page.HeightPoints}, rotation {page.Rotation}, {page.ElementCount} elements");
        Console.WriteLine($"  text '{page.Text}', in area '{page.GetTextIn(new Rectangle(0, 0, 1200, 350))}', metadata '{page.Metadata}'");
        using(StreamWriter writer = page.ContentWriter)
          Console.WriteLine($"  ContentWriter stream: '{Encoding.UTF8.GetString(((MemoryStream)writer.BaseStream).ToArray())}'");
        Console.WriteLine($"  hit at (300, 250): {page.HitTest(300, 250)}, at (5, 5): {page.HitTest(5, 5)}");
        page.RenderThumbnailFinished += (number, success) => Console.WriteLine($"  RenderThumbnailFinished: page {number}, success {success}");
        Print("RenderCachedBitmap", page.RenderCachedBitmap(210, 297));
        Print("RenderScaledBitmap(96)", page.RenderScaledBitmap(96));
        Print("RenderScaledBitmapOptions(72)", page.RenderScaledBitmapOptions(72, true));
        Print("RenderBitmapSized", page.RenderBitmapSized(105, 148, false));
        Print("RenderBitmap", page.RenderBitmap(420, 594));
      }
      // Index 9 runs the render path again with a page index other than 0; Print writes null if no
      // bitmap comes back.
      using(PdfDocument missing = new PdfDocument(documentA, 9))
        Print("A page 9 RenderPage", missing.RenderPage(10, 10));
      using(PdfPage missing = new PdfPage(documentB, 9))
        Print("B page 9 RenderBitmap", missing.RenderBitmap(10, 10));
      // The outline tree with each item's destination.
      Console.WriteLine("A outline:");
      // The walk starts at outline id 0 and indents two more spaces per level.
      PrintOutline(new NativeBindings(0, factory), "  ");
      Console.WriteLine("B outline:");
      PrintOutline(new OutlineItem(0, document), "  ");
      // Links and layout nodes of a page handed in loaded.
      NativeThumbnails.NativeThumbnail* thumbnail = Module1.rs(documentA, 0);
      using(PdfDocument page = new PdfDocument(documentA, thumbnail))
        for(int index = 0; index < page.ElementCount; index++)
        {
          LayoutNode node = new LayoutNode(Module1.Element(thumbnail, index), factory);
          Console.WriteLine($"A node {node.Bounds}: {node.Element.GetType().Name}, type {node.Element.ElementType}");
          // The two checks are independent, so an element that matches neither gets only the line
          // above.
          if(node.Element is TextElements.TextElement text)
            Console.WriteLine($"  text '{text.Text}'");
          if(node.Element is ContainerElement container)
            Print("  target", container.Destination);
        }
      NativeRender* render = Module1.age(documentB, 0);
      using(PdfPage page = new PdfPage(documentB, render))
        for(int index = 0; index < page.ElementCount; index++)
        {
          // PageLink.Element picks the class from the native kind: Link or Action give LinkAction,
          // Text gives PdfText.TextElement, and any other kind gives a plain ElementBase, which
          // both checks below skip.
          PageLink link = new PageLink(Module1.Element(render, index), document);
          Console.WriteLine($"B link {link.Bounds}: {link.Element.GetType().Name}, kind {link.Element.Kind}");
          if(link.Element is PdfText.TextElement text)
            Console.WriteLine($"  text '{text.Text}'");
          if(link.Element is PdfLinks.LinkAction action)
            Print("  target", action.Destination);
        }
    }
    // The geometry and layout utilities, ByteSegment and the exceptions.
    DoubleRange range = new DoubleRange(1.2, 3.8);
    IntRange inside = range.ToIntRange(true), outside = range.ToIntRange(false);
    // The inputs sit on the edges: 3.8 is the upper bound itself, and the overlapping range starts
    // exactly there.
    Console.WriteLine($"DoubleRange {range}: Contains(3.8) {range.Contains(3.8)}, ContainsRange(2, 4) {range.ContainsRange(new DoubleRange(2, 4))}, " +
      $"Overlaps(3.8, 5) {range.Overlaps(new DoubleRange(3.8, 5))}, inside {inside.Min}..{inside.Max}, outside {outside.Min}..{outside.Max}");
    // a has fractional coordinates, one of them negative, so the explicit IntPoint cast and
    // ToRoundedIntPoint can be told apart in the output.
    DoublePoint a = new DoublePoint(2.5, -1.7), b = new DoublePoint(3, 4);
    IntPoint truncated = (IntPoint)a, rounded = a.ToRoundedIntPoint();
    FloatPoint single = (FloatPoint)a;
    Console.WriteLine($"DoublePoint a+b {a + b}, a-b {a - b}, a*2 {a * 2}, a/2 {a / 2}, a+1 {a + 1}, |b| {b.Length()}, distance {a.DistanceTo(b)}, a==b {a == b}");
    Console.WriteLine($"  (IntPoint) {truncated.X}, {truncated.Y}; rounded {rounded.X}, {rounded.Y}; (FloatPoint) {single.X}, {single.Y}");
    Container box = new Container();
    LayoutItem item = new LayoutItem(7, new Rectangle(10, 20, 30, 40));
    item.SetPosition(single);
    // Container.Add sets item.Parent to box before storing the item, so the Parent test below
    // prints True and Items() has one entry.
    box.Add(item);
    LayoutItem copy = new LayoutItem(item);
    // A copy with no parent prints none through the null-conditional and null-coalescing
    // operators.
    Console.WriteLine($"LayoutItem {item.ID} {item.Bounds()} in its Container: {item.Parent == box} ({box.Items().Count} item); copy {copy.ID} {copy.Bounds()} at {copy.Position().X}, {copy.Position().Y}, parent {copy.Parent?.ToString() ?? "none"}");
    ByteSegment segment = new ByteSegment(new byte[] { 1, 0x0A, 0xFF, 4 }, 1, 2);
    Console.WriteLine($"ByteSegment Count {segment.Count()}, ToArray {string.Join(",", segment.ToArray())}, ToHexString {segment.ToHexString()}");
    // Each exception is thrown and caught at once so its runtime type name and message are
    // printed; catching Exception takes every one of them.
    foreach(Exception exception in new Exception[] { new ConfigurationException("bad setting"), new LookupException("no such key"),
      new ProcessingException("step failed"), new StateException("wrong state"), new TransferException("copy failed") })
      try { throw exception; }
      catch(Exception caught) { Console.WriteLine($"caught {caught.GetType().Name}: {caught.Message}"); }
  }
  private static void Print(string what, Bitmap bitmap)
  {
    // A null bitmap prints null instead of a size.
    Console.WriteLine($"  {what}: {(bitmap == null ? "null" : bitmap.Width + " x " + bitmap.Height)}");
  }
  private static void Print(string what, NativeHandle handle)
  {
    Console.WriteLine($"{what}: at {handle.XCoordinate}, {handle.YCoordinate} size {handle.Width} x {handle.Height} zoom {handle.Rotation} " +
      $"visible {handle.IsVisible} locked {handle.IsLocked} hidden {handle.IsHidden} kind {handle.HandleType}");
  }
  private static void Print(string what, PageInfo info)
  {
    Console.WriteLine($"{what}: at {info.MediaBoxWidth}, {info.MediaBoxHeight} size {info.CropBoxWidth} x {info.CropBoxHeight} zoom {info.UserUnit} " +
      $"flags {info.IsRotated} {info.IsLandscape} {info.IsEncrypted} kind {info.Rotation}");
  }
  /// <summary>
  /// Each item prints before its children, depth first, with two more spaces of indent per level;
  /// the recursion ends at items whose Children is empty.
  /// </summary>
  private static void PrintOutline(NativeBindings item, string indent)
  {
    Console.WriteLine($"{indent}'{item.Title}' kind {item.GetKind()}, page {item.GetPageNumber()}, {item.ChildCount} children");
    Print(indent + "  destination", item.Handle);
    foreach(NativeBindings child in item.Children)
      PrintOutline(child, indent + "  ");
  }
  /// <summary>
  /// This is the same walk for the second name set. OutlineItem loads Children on first use, and an
  /// item without a native outline has none, which ends the recursion.
  /// </summary>
  private static void PrintOutline(OutlineItem item, string indent)
  {
    Console.WriteLine($"{indent}'{item.Title}' kind {item.GetStyle()}, page {item.GetPageNumber()}, {item.ChildCount} children");
    Print(indent + "  destination", item.Destination);
    foreach(OutlineItem child in item.Children)
      PrintOutline(child, indent + "  ");
  }
}
