namespace Elements
{
  using ElementFactories;
  using NativeElementHandles;
  using PriorityLevels;
  using NativeSources;

  /// <summary>
  /// Base wrapper. The constructor resolves the native element from the source once and keeps the
  /// factory for subclasses.
  /// </summary>
  internal class PageElement
  {
    protected unsafe NativeElementHandle* nativeElement;
    protected ElementFactory elementFactory;

    internal unsafe PageElement(NativeSource* source, ElementFactory factory)
    {
      this.nativeElement = Module1.nz(source);
      this.elementFactory = factory;
    }

    public unsafe PriorityLevel ElementType {
      get {
        int kind = Module1.nr(this.nativeElement);
        // The cast accepts any integer, so the result may not be a defined PriorityLevel member.
        return (PriorityLevel)kind;
      }
    }
  }
}
