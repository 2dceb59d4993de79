/*
 * Wraps a native element as a page element whose Destination is resolved lazily. A non-null
 * pointer from nt is wrapped in a NativeHandle; otherwise the string from ns is resolved through
 * the factory's GetNamedDestination.
 */
namespace ContainerElements
{
  using Elements;
  using NativeHandles;
  using NativeSources;

  internal partial class ContainerElement : PageElement
  {
    private unsafe NativeSource* source;
    private NativeHandle destination;
    private string cachedName;
    internal unsafe ContainerElement(NativeSource* nativeSource, ElementFactories.ElementFactory factory) : base(nativeSource, factory)
    {
      this.source = nativeSource;
    }

    private NativeHandle FindHandle(string key)
    {
      return elementFactory.GetNamedDestination(key);
    }

    public unsafe NativeHandle Destination {
      get {
        if(this.destination == null)
        {
          sbyte* name = Module1.ns(this.nativeElement);
          NativeHandleStruct* target = Module1.nt(this.nativeElement);

          // When both are null the field stays null, so each access tries again.
          if(target != null)
            this.destination = new NativeHandle(target);
          else if(name != null)
            this.destination = elementFactory.GetNamedDestination(new string(name));
        }

        return this.destination;
      }
    }
  }
}
