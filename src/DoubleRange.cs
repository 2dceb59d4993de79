/*
 * Represents a closed interval [start, end] on the real line and answers containment and overlap
 * questions about it, all through Contains, which treats both bounds as inclusive. Start and End
 * are read and written through methods over private fields. Because this is a struct, SetStart and
 * SetEnd change only the copy they are called on. No ordering of the bounds is enforced, and
 * ToIntRange converts to an integer interval by rounding inward or outward.
 */
using System;
using System.Globalization;

/// <summary>
/// Describes an interval occurring in the real number line.
/// </summary>
[Serializable]
internal struct DoubleRange
{
    /// <summary>
    /// Backing field for <see cref="Start"/>.
    /// </summary>
    private double start;

    /// <summary>
    /// Backing field for <see cref="End"/>.
    /// </summary>
    private double end;

    /// <summary>
    /// Gets the lesser boundary of the interval.
    /// </summary>
    public double Start()
    {
        return this.start;
    }

    /// <summary>
    /// Sets the lesser boundary of the interval.
    /// </summary>
    public void SetStart(double value)
    {
        this.start = value;
    }

    /// <summary>
    /// Gets the greater boundary of the interval.
    /// </summary>
    public double End()
    {
        return this.end;
    }

    /// <summary>
    /// Sets the greater boundary of the interval.
    /// </summary>
    public void SetEnd(double value)
    {
        this.end = value;
    }

    /// <summary>
    /// Gets the distance between <see cref="Start"/> and <see cref="End"/> boundaries calculated by
    /// subtracting <see cref="Start"/> from <see cref="End"/>.
    /// </summary>
    public double Width()
    {
        // Not clamped: if start exceeds end, for example 5 and 2, the width is -3.
        return this.end - this.start;
    }
    
    /// <summary>
    /// Initializes a new instance of the <see cref="DoubleRange"/> structure
    /// for specified extents (lower and upper boundaries) of an interval.
    /// </summary>
    /// <param name="start">Lower boundary of the interval.</param>
    /// <param name="end">Upper boundary of the interval.</param>
    public DoubleRange(double start, double end)
    {
        // The bounds are stored as given without being swapped, so DoubleRange(5, 2) holds an
        // inverted interval for which Contains returns false for every value.
        this.start = start;
        this.end = end;
    }

    /// <summary>
    /// Checks whether a given value is within the extents of the current interval.
    /// </summary>
    /// <param name="value">The value to check.</param>
    /// <returns>
    /// <c>true</c> if <paramref name="value"/> is within the range of the interval
    /// (<see cref="Start"/> &lt;= <paramref name="value"/> &lt;= <see cref="End"/>, checked with inclusive bounds); otherwise, <c>false</c>.
    /// </returns>
    public bool Contains(double value)
    {
        // Both comparisons are inclusive, so for [1, 3] the values 1 and 3 are contained. A NaN
        // value, or a NaN bound, makes the comparisons fail and the result false.
        return this.start <= value && this.end >= value;
    }

    /// <summary>
    /// Determines whether the current instance fully (inclusive) contains another interval.
    /// </summary>
    /// <param name="other">Another interval to check for inclusion.</param>
    /// <returns>
    /// <c>true</c> if <paramref name="other"/> is inside (inclusive) the current instance; otherwise, <c>false</c>.
    /// </returns>
    public bool ContainsRange(DoubleRange other)
    {
        // An interval holds every value between its bounds, so having both endpoints of other
        // inside is enough for full containment: [1, 3] contains [2, 3] but not [2, 4].
        return this.Contains(other.start) && this.Contains(other.end);
    }

    /// <summary>
    /// Determines whether the current instance overlaps another interval.
    /// </summary>
    /// <param name="other">Another interval to check for overlap.</param>
    /// <returns>
    /// <c>true</c> if the current instance and <paramref name="other"/> overlap; otherwise, <c>false</c>.
    /// </returns>
    public bool Overlaps(DoubleRange other)
    {
        // The first two checks catch other having an endpoint inside this interval. The last two
        // catch this interval lying wholly inside other, such as [2, 3] against [0, 10], where
        // neither endpoint of other falls inside. Inclusive bounds mean touching intervals like
        // [0, 1] and [1, 2] count as overlapping.
        return this.Contains(other.start) ||
               this.Contains(other.end) ||
               other.Contains(this.start) ||
               other.Contains(this.end);
    }
    
    /// <summary>
    /// Converts the current instance from <see cref="DoubleRange"/> to <see cref="IntRange"/>
    /// either by rounding the boundaries inward (<c>inside = true</c>)
    /// or by rounding them outward (<c>inside = false</c>).
    /// </summary>
    /// <param name="inside"><c>true</c> to round inward, <c>false</c> to round outward.</param>
    /// <returns>The rounded boundaries.</returns>
    public IntRange ToIntRange(bool inside)
    {
        int x;
        int y;
        // Inward rounding keeps only whole numbers inside the interval, so [1.2, 3.8] gives (2,
        // 3), while outward rounding gives the smallest integer interval covering it, (1, 4).
        // Whole-number bounds give the same result in both modes. A narrow interval such as [1.2,
        // 1.8] rounded inward becomes (2, 1), with start above end.
        if (inside)
        {
            x = (int)Math.Ceiling(this.start);
            y = (int)Math.Floor(this.end);
        }
        else
        {
            x = (int)Math.Floor(this.start);
            y = (int)Math.Ceiling(this.end);
        }
        return new IntRange (x, y);
    }

    /// <summary>
    /// Determines whether two specified intervals are identical.
    /// </summary>
    /// <param name="lhs">The left argument.</param>
    /// <param name="rhs">The right argument.</param>
    /// <returns>
    ///   <c>true</c> if <paramref name="lhs"/> is identical to <paramref name="rhs"/>; otherwise, <c>false</c>.
    /// </returns>
    public static bool operator ==(DoubleRange lhs, DoubleRange rhs)
    {
        // Compares both bounds exactly, so the intervals [0, 1] and [0, 1.0000001] are unequal.
        return lhs.start == rhs.start && lhs.end == rhs.end;
    }

    /// <summary>
    /// Determines whether two specified intervals are not identical.
    /// </summary>
    /// <param name="lhs">The left argument.</param>
    /// <param name="rhs">The right argument.</param>
    /// <returns>
    ///   <c>true</c> if <paramref name="lhs"/> is not identical to <paramref name="rhs"/>; otherwise, <c>false</c>.
    /// </returns>
    public static bool operator !=(DoubleRange lhs, DoubleRange rhs)
    {
        return !(lhs.start == rhs.start && lhs.end == rhs.end);
    }

    /// <summary>
    /// Determines whether the current instance identical to an object.
    /// </summary>
    /// <param name="obj">An Object to compare with this instance.</param>
    /// <returns>
    ///   <c>true</c> if <paramref name="obj"/> is a DoubleRange instance identical to the current instance; otherwise, <c>false</c>.
    /// </returns>
    public override bool Equals(object obj)
    {
        // Null and values of any other type give false before the unboxing cast.
        if (!(obj is DoubleRange))
        {
            return false;
        }
        var right = (DoubleRange)obj;
        return this == right;
    }

    /// <summary>
    /// Returns the hash code for the current instance.
    /// </summary>
    /// <returns>A hash code for the current instance.</returns>
    public override int GetHashCode()
    {
        // Summing the bound hashes gives equal intervals equal hashes, and also gives [1, 2] and
        // [2, 1] the same hash.
        return this.start.GetHashCode() + this.end.GetHashCode();
    }

    /// <summary>
    /// Returns a string that represents the current instance.
    /// </summary>
    /// <returns>A string that represents the current instance.</returns>
    public override string ToString()
    {
        return string.Format(CultureInfo.InvariantCulture, "{0}, {1}", this.start, this.end);
    }
}
