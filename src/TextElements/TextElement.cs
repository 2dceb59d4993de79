namespace TextElements
{
  using Elements;
  using NativeSources;

  internal partial class TextElement : PageElement
  {
    private unsafe NativeSource* source;
    private string text;
    internal unsafe TextElement(NativeSource* nativeSource, ElementFactories.ElementFactory factory) : base(nativeSource, factory)
    {
      this.source = nativeSource;
    }

    /// <summary>
    /// The native text is read on first access and cached after that.
    /// </summary>
    public unsafe string Text {
      get {
        if(this.text == null)
          this.text = new string(Module1.nu(Module1.nz(this.source)));
        return this.text;
      }
    }
  }
}
