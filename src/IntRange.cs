using System;
/// <summary>
/// An interval of integers, [Min, Max].
/// </summary>
[Serializable]
internal struct IntRange
{
    /// <summary>
    /// The lesser boundary of the interval.
    /// </summary>
    public int Min;
    /// <summary>
    /// The greater boundary of the interval.
    /// </summary>
    public int Max;
    public IntRange(int min, int max)
    {
        Min = min;
        Max = max;
    }
}
