/*
 * Wraps one native outline item obtained from Module1.Outline by id and exposes its title, kind,
 * page number, handle and children. Title, Handle and Children are built on first access and
 * cached. Children are new instances created from the ids om returns, sharing the same factory.
 */
namespace Outline
{
  using NativeOutlineItems;
  using ElementFactories;
  using System;
  using System.Collections.Generic;
  using System.Runtime.InteropServices;
  using NativeHandles;
  using PriorityLevels;
  using EvreVik.PDFtoText.Converter.Trial;

  internal partial class NativeBindings
  {
    private string title;
    private unsafe NativeOutlineItem* item;
    private ElementFactory factory;
    private NativeHandle handle;
    private IList<NativeBindings> children;
    internal unsafe NativeBindings(int id, ElementFactory elementFactory)
    {
      this.item = Module1.Outline(elementFactory.nativeDocument, id);
      this.factory = elementFactory;
    }

    /// <summary>
    /// Child positions run from 1 up to and including the count from ol, which is re-read on each
    /// pass: a count of 3 calls om with 1, 2 and 3. A null item gives a count of 0 and an empty
    /// list.
    /// </summary>
    private unsafe void LoadChildren()
    {
      if(this.children == null)
      {
        this.children = new OutlineItemCollection<NativeBindings>();
        int index = 1;

        while(true)
        {
          int count;

          if(this.item != null)
            count = Module1.ol(this.item);
          else
            count = 0;

          if(index > count)
            return;

          int childId = Module1.om(this.item, index);
          this.children.Add(new NativeBindings(childId, this.factory));
          ++index;
        }
      }
    }

    private unsafe void Detach()
    {
      this.item = null;
    }

    private unsafe int GetChildId(int index)
    {
      return Module1.om(this.item, index);
    }

    /// <summary>
    /// The id from oo is mapped through se against the factory's document.
    /// </summary>
    public unsafe int GetPageNumber()
    {
      int pageId = Module1.oo(this.item);
      return Module1.se(this.factory.nativeDocument, pageId);
    }

    public unsafe PriorityLevel GetKind()
    {
      int kind = Module1.ok(this.item);
      return (PriorityLevel)kind;
    }

    public unsafe NativeHandle Handle {
      get {
        if(this.handle == null)
          this.handle = new NativeHandle(Module1.op(this.item));
        return this.handle;
      }
    }

    public unsafe int ChildCount {
      get {
        if(this.item != null)
          return Module1.ol(this.item);
        return 0;
      }
    }

    public IList<NativeBindings> Children {
      get {
        if(this.children == null)
          this.LoadChildren();
        return this.children;
      }
    }

    public unsafe string Title {
      get {
        if(this.title == null)
        {
          // The native buffer is deleted right after copying, and the copy is cached, so oj is
          // called once per instance.
          char* chars = Module1.oj(this.item);
          this.title = new string(chars);
          Module1.delete(chars);
        }
        return this.title;
      }
    }

    protected virtual unsafe void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
      if(!disposing)
      {
        this.item = null;
      }
    }
  }
}
