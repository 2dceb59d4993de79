/*
 * Wraps a native source pointer. It picks the element subclass for it on first access to Element
 * and computes Bounds from four native coordinates on each call.
 */
namespace Layout
{
  using Elements;
  using ElementFactories;
  using System.Drawing;
  using System.Runtime.InteropServices;
  using NativeSources;
  using ContainerElements;
  using TextElements;
  using PdfEnums;

  internal class LayoutNode
  {
    private unsafe NativeSource* source;
    private string text;
    private PageElement element;
    private ElementFactory factory;
    private Rectangle bounds;

    internal unsafe LayoutNode(NativeSource* nativeSource, ElementFactory elementFactory)
    {
      this.source = nativeSource;
      this.text = null;
      this.element = null;
      this.factory = elementFactory;
      this.bounds = Rectangle.Empty;
    }

    private void Release()
    {
    }

    public unsafe PageElement Element {
      get {
        if(this.element == null)
        {
          int kind = Module1.nr(Module1.nz(this.source));

          // Kinds from Link through Action become ContainerElement, Text above Action becomes
          // TextElement, and every other kind falls back to PageElement.
          if(kind >= (int)ElementKind.Link)
          {
            if(kind <= (int)ElementKind.Action)
              this.element = new ContainerElement(this.source, this.factory);
            else if(kind == (int)ElementKind.Text)
              this.element = new TextElement(this.source, this.factory);
          }

          if(this.element == null)
            this.element = new PageElement(this.source, this.factory);
        }

        return this.element;
      }
    }

    public unsafe Rectangle Bounds {
      get {
        // Width and height are differences of the raw doubles, truncated after subtracting: nv
        // 10.7 and nw 50.2 give X 10 and width 39.
        return new Rectangle((int)Module1.nv(this.source), (int)Module1.nx(this.source), (int)(Module1.nw(this.source) - Module1.nv(this.source)), (int)(Module1.ny(this.source) - Module1.nx(this.source)));
      }
    }

    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
    }
  }
}
