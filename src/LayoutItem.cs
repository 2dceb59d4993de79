/*
 * Holds the placement and appearance of one item: a bounding rectangle and an ID set at
 * construction, plus layer, weight, position, fill and border colours, a parent Container and a
 * visibility flag. Readers are public while every setter is internal, so only code in the same
 * assembly can change an item after creation. The copy constructor carries over the geometry and
 * appearance values but leaves parent and visibility at their defaults.
 */
using System.Drawing;

/// <summary>
/// An item with bounds, layer, weight, position and colours, held by a <see cref="Container"/>.
/// </summary>
internal class LayoutItem
{
    /// <summary>
    /// Backing for <see cref="Parent"/>.
    /// </summary>
    private Container parent;

    /// <summary>
    /// Backing for <see cref="IsVisible"/>.
    /// </summary>
    private bool isVisible;

    /// <summary>
    /// Backing for <see cref="Bounds"/>.
    /// </summary>
    private Rectangle bounds;

    /// <summary>
    /// Backing for <see cref="ID"/>.
    /// </summary>
    private int id;

    /// <summary>
    /// Backing for <see cref="Layer"/>.
    /// </summary>
    private int layer;

    /// <summary>
    /// Backing for <see cref="Position"/>.
    /// </summary>
    private FloatPoint position;

    /// <summary>
    /// Backing for <see cref="Weight"/>.
    /// </summary>
    private double weight;

    /// <summary>
    /// Backing for <see cref="FillColor"/>.
    /// </summary>
    private Color fillColor;

    /// <summary>
    /// Backing for <see cref="BorderColor"/>.
    /// </summary>
    private Color borderColor;

    /// <summary>
    /// Gets the container that holds this item.
    /// </summary>
    [System.ComponentModel.Browsable(false)]
    public Container Parent
    {
        get
        {
            return this.parent;
        }
        internal set
        {
            this.parent = value;
        }
    }

    /// <summary>
    /// Nothing in this class sets the flag, so every new item, including one made by the copy
    /// constructor, starts with IsVisible false until assembly code sets it.
    /// </summary>
    [System.ComponentModel.Browsable(false)]
    public bool IsVisible
    {
        get
        {
            return this.isVisible;
        }
        internal set
        {
            this.isVisible = value;
        }
    }

    /// <summary>
    /// Gets the bounds of the item.
    /// </summary>
    public Rectangle Bounds()
    {
        // The bounds have no setter, so the rectangle given to the constructor stays for the
        // item's lifetime. Rectangle is a struct, so callers receive a copy and cannot change the
        // stored value through it.
        return this.bounds;
    }

    /// <summary>
    /// Gets the item identification number.
    /// </summary>
    [System.ComponentModel.Browsable(false)]
    public int ID
    {
        get
        {
            return this.id;
        }
        internal set
        {
            this.id = value;
        }
    }

    public int Layer()
    {
        return this.layer;
    }

    internal void SetLayer(int value)
    {
        this.layer = value;
    }

    public double Weight()
    {
        return this.weight;
    }

    internal void SetWeight(double value)
    {
        this.weight = value;
    }

    public FloatPoint Position()
    {
        return this.position;
    }

    internal void SetPosition(FloatPoint value)
    {
        this.position = value;
    }

    public Color FillColor()
    {
        return this.fillColor;
    }

    internal void SetFillColor(Color value)
    {
        this.fillColor = value;
    }

    public Color BorderColor()
    {
        return this.borderColor;
    }

    internal void SetBorderColor(Color value)
    {
        this.borderColor = value;
    }

    /// <summary>
    /// Constructs a new instance from a value of <see cref="Rectangle"/> and an ID.
    /// </summary>
    /// <param name="id">The ID.</param>
    /// <param name="rectangle">The rectangle.</param>
    public LayoutItem(int id, Rectangle rectangle)
    {
        // Both colours start as black. Layer and weight start at zero, parent is null and
        // visibility is false until set through the internal setters.
        this.fillColor = Color.Black;
        this.borderColor = Color.Black;
        this.id = id;
        this.bounds = rectangle;
    }

    /// <summary>
    /// Copy-constructor which shallow copies a new instance from an old instance.
    /// </summary>
    /// <param name="old">The old.</param>
    public LayoutItem(LayoutItem old)
    {
        // These black defaults are overwritten by old's colours a few lines below, so the copy
        // ends with the source's colours.
        this.fillColor = Color.Black;
        this.borderColor = Color.Black;
        // Parent and visibility are not copied, so the new item belongs to no container and has
        // IsVisible false. old must not be null, since its fields are read directly.
        this.id = old.id;
        this.bounds = old.bounds;
        this.position = old.position;
        this.layer = old.layer;
        this.weight = old.weight;
        this.fillColor = old.fillColor;
        this.borderColor = old.borderColor;
    }
}
