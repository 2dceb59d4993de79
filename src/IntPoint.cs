using System;
/// <summary>
/// A point on a 2D plane with integer coordinates.
/// </summary>
[Serializable]
internal struct IntPoint
{
    /// <summary>
    /// Coordinate <c>x</c>.
    /// </summary>
    public int X;
    /// <summary>
    /// Coordinate <c>y</c>.
    /// </summary>
    public int Y;
    public IntPoint(int x, int y)
    {
        X = x;
        Y = y;
    }
}
