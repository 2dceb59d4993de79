using System.Collections.Generic;
/// <summary>
/// Holds <see cref="LayoutItem"/>s and is the <see cref="LayoutItem.Parent"/> of each.
/// </summary>
internal class Container
{
    private readonly List<LayoutItem> items = new List<LayoutItem>();
    public IList<LayoutItem> Items()
    {
        return this.items.AsReadOnly();
    }
    public void Add(LayoutItem item)
    {
        item.Parent = this;
        this.items.Add(item);
    }
}
