namespace ContainerElements
{
  using Elements;
  using NativeHandles;
  using NativeSources;

  internal partial class ContainerElement : PageElement
  {
    private unsafe NativeSource* source;
    private NativeHandle child;
    private string cachedName;
    internal unsafe ContainerElement(NativeSource* nativeSource, ElementFactories.ElementFactory factory) : base(nativeSource, factory)
    {
      this.source = nativeSource;
    }

    private NativeHandle FindHandle(string key)
    {
      return elementFactory.GetNamedDestination(key);
    }

    /// <summary>
    /// Resolved lazily and cached. A native struct takes priority over the name. If neither is
    /// present the value stays null, and the lookup is retried on the next read.
    /// </summary>
    public unsafe NativeHandle Child {
      get {
        if(this.child == null)
        {
          sbyte* sz = Module1.ns(this.nativeElement);
          NativeHandleStruct* s = Module1.nt(this.nativeElement);

          if(s != null)
            this.child = new NativeHandle(s);
          else if(sz != null)
          {
            string asName = new string(sz);
            this.child = elementFactory.GetNamedDestination(asName);
          }
        }

        return this.child;
      }
    }
  }
}
