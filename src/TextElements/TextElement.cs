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
    /// Hides the base ElementType with a string. The native text is read on first access and cached
    /// after that.
    /// </summary>
    public new unsafe string ElementType {
      get {
        if(this.text == null)
        {
          sbyte* iLocal = Module1.nu(Module1.nz(this.source));
          this.text = new string(iLocal);
        }
        return this.text;
      }
    }
  }
}
