using System;
/// <summary>
/// A point on a 2D plane in single precision.
/// </summary>
[Serializable]
internal struct FloatPoint
{
    /// <summary>
    /// Coordinate <c>x</c>.
    /// </summary>
    public float X;
    /// <summary>
    /// Coordinate <c>y</c>.
    /// </summary>
    public float Y;
    public FloatPoint(float x, float y)
    {
        X = x;
        Y = y;
    }
}
