/*
 * Holds a point or vector in double precision and supplies the arithmetic the rest of the code
 * uses on it: component-wise addition and subtraction of points, shifting and scaling by a scalar,
 * and Euclidean distance and length. Each operator has a named static twin that builds the same
 * new value, so callers can use either form. Equality compares both coordinates exactly. Explicit
 * conversions narrow to FloatPoint or IntPoint, and ToRoundedIntPoint rounds where the IntPoint
 * cast truncates. X and Y are public mutable fields, but every operation returns a new value
 * rather than changing its operands.
 */
using System;
using System.Globalization;

/// <summary>
/// Fundamental representation of point on a 2D plane
/// </summary>
[Serializable]
internal struct DoublePoint
{
    /// <summary>
    /// Coordinate <c>x</c>.
    /// </summary>
    public double X;
    /// <summary>
    /// Coordinate <c>y</c>.
    /// </summary>
    public double Y;

    /// <summary>
    /// Constructs a new DoublePoint instance.
    /// </summary>
    /// <param name="x">Coordinate x.</param>
    /// <param name="y">Coordinate y.</param>
    public DoublePoint(double x, double y)
    {
        // Both public fields are set here; a default-constructed value instead has X and Y of
        // zero.
        X = x;
        Y = y;
    }

    /// <summary>
    /// Calculates the distance between current instance and another one.
    /// </summary>
    public double DistanceTo(DoublePoint other)
    {
        // Takes the coordinate differences and returns the root of their squared sum. For (0,0) to
        // (3,4) the differences are -3 and -4, giving sqrt(9 + 16) = 5. The sign of each
        // difference does not matter because it is squared.
        var dx = X - other.X;
        var dy = Y - other.Y;
        return Math.Sqrt(dx*dx + dy*dy);
    }

    /// <summary>
    /// Calculates the squared distance between current instance and another one.
    /// </summary>
    public double SquaredDistanceTo(DoublePoint other)
    {
        // Uses the same differences as DistanceTo without the square root, so (0,0) to (3,4) gives
        // 25. Comparing squared distances ranks points the same way as comparing distances while
        // skipping Math.Sqrt.
        var dx = X - other.X;
        var dy = Y - other.Y;
        return dx*dx + dy*dy;
    }

    /// <summary>
    /// Adds two points together.
    /// </summary>
    /// <param name="a">The left argument.</param>
    /// <param name="b">The right argument.</param>
    /// <returns>Sum of two points - a + b.</returns>
    public static DoublePoint operator +(DoublePoint a, DoublePoint b)
    {
        return new DoublePoint(a.X + b.X, a.Y + b.Y);
    }

    /// <summary>
    /// Adds two points together.
    /// </summary>
    /// <param name="a">The left argument.</param>
    /// <param name="b">The right argument.</param>
    /// <returns>Sum of two points - a + b.</returns>
    public static DoublePoint Add(DoublePoint a, DoublePoint b)
    {
        return new DoublePoint(a.X + b.X, a.Y + b.Y);
    }

    /// <summary>
    /// Subtracts the second point from the first one.
    /// </summary>
    /// <param name="a">The left argument.</param>
    /// <param name="b">The right argument.</param>
    /// <returns>Difference of two points - a - b.</returns>
    public static DoublePoint operator -(DoublePoint a, DoublePoint b)
    {
        return new DoublePoint(a.X - b.X, a.Y - b.Y);
    }

    /// <summary>
    /// Subtracts the second point from the first one.
    /// </summary>
    /// <param name="a">The left argument.</param>
    /// <param name="b">The right argument.</param>
    /// <returns>Difference of two points - a - b.</returns>
    public static DoublePoint Subtract(DoublePoint a, DoublePoint b)
    {
        return new DoublePoint(a.X - b.X, a.Y - b.Y);
    }

    /// <summary>
    /// Adds a double to each point member.
    /// </summary>
    /// <param name="a">The left argument.</param>
    /// <param name="b">The right argument.</param>
    /// <returns>Sum of the right number and each point member.</returns>
    public static DoublePoint operator +(DoublePoint a, double b)
    {
        // The scalar is added to both coordinates, so (1, 2) + 3 is (4, 5), a diagonal shift
        // rather than a move along one axis.
        return new DoublePoint(a.X + b, a.Y + b);
    }

    /// <summary>
    /// Adds a double to each point member.
    /// </summary>
    /// <param name="a">The left argument.</param>
    /// <param name="b">The right argument.</param>
    /// <returns>Sum of the right number and each point member.</returns>
    public static DoublePoint AddScalar(DoublePoint a, double b)
    {
        return new DoublePoint(a.X + b, a.Y + b);
    }

    /// <summary>
    /// Subtracts a double from each point member.
    /// </summary>
    /// <param name="a">The left argument.</param>
    /// <param name="b">The right argument.</param>
    /// <returns>Difference of the right number and each point member.</returns>
    public static DoublePoint operator -(DoublePoint a, double b)
    {
        return new DoublePoint(a.X - b, a.Y - b);
    }

    /// <summary>
    /// Subtracts a double from each point member.
    /// </summary>
    /// <param name="a">The left argument.</param>
    /// <param name="b">The right argument.</param>
    /// <returns>Difference of the right number and each point member.</returns>
    public static DoublePoint SubtractScalar(DoublePoint a, double b)
    {
        return new DoublePoint(a.X - b, a.Y - b);
    }

    /// <summary>
    /// Multiplies each point member by a double.
    /// </summary>
    /// <param name="a">The left argument.</param>
    /// <param name="b">The right argument.</param>
    /// <returns>Multiplication of the right number and each point member.</returns>
    public static DoublePoint operator *(DoublePoint a, double b)
    {
        // Scales both coordinates by the same factor, so (2, -3) * 2 is (4, -6); a factor of -1
        // mirrors the point through the origin.
        return new DoublePoint(a.X*b, a.Y*b);
    }

    /// <summary>
    /// Multiplies each point member by a double.
    /// </summary>
    /// <param name="a">The left argument.</param>
    /// <param name="b">The right argument.</param>
    /// <returns>Multiplication of the right number and each point member.</returns>
    public static DoublePoint MultiplyScalar(DoublePoint a, double b)
    {
        return new DoublePoint(a.X*b, a.Y*b);
    }

    /// <summary>
    /// Divides each point member by a double.
    /// </summary>
    /// <param name="a">The left argument.</param>
    /// <param name="b">The right argument.</param>
    /// <returns>Division of each point member by the right number.</returns>
    public static DoublePoint operator /(DoublePoint a, double b)
    {
        // Double division does not throw on zero: dividing (1, -1) by 0 yields positive and
        // negative infinity, and (0, 0) by 0 yields NaN in both coordinates.
        return new DoublePoint(a.X/b, a.Y/b);
    }

    /// <summary>
    /// Divides each point member by a double.
    /// </summary>
    /// <param name="a">The left argument.</param>
    /// <param name="b">The right argument.</param>
    /// <returns>Division of each point member by the right number.</returns>
    public static DoublePoint DivideScalar(DoublePoint a, double b)
    {
        return new DoublePoint(a.X/b, a.Y/b);
    }

    /// <summary>
    /// Determines whether two specified points are identical.
    /// </summary>
    /// <param name="a">The left argument.</param>
    /// <param name="b">The right argument.</param>
    /// <returns>true if <paramref name="a"/> is identical to <paramref name="b"/>; otherwise, false.</returns>
    public static bool operator ==(DoublePoint a, DoublePoint b)
    {
        // Coordinates are compared exactly, so a point built from 0.1 + 0.2 is not equal to one
        // built from 0.3. A NaN coordinate makes a point unequal to every point, itself included.
        return a.X == b.X && a.Y == b.Y;
    }

    /// <summary>
    /// Determines whether two specified points are not identical.
    /// </summary>
    /// <param name="a">The left argument.</param>
    /// <param name="b">The right argument.</param>
    /// <returns>true if <paramref name="a"/> is not identical to <paramref name="b"/>; otherwise, false.</returns>
    public static bool operator !=(DoublePoint a, DoublePoint b)
    {
        // Defined as the exact negation of the == expression, so the two operators always give
        // opposite answers.
        return !(a.X == b.X && a.Y == b.Y);
    }

    /// <summary>
    /// Determines whether the current instance and an object are identical.
    /// </summary>
    /// <param name="obj">An Object to compare with this instance.</param>
    /// <returns>true if <paramref name="obj"/> is a DoublePoint instance equivalent to the current instance; otherwise, false.</returns>
    public override bool Equals(object obj)
    {
        // Null and boxed values of any other type, including an IntPoint or FloatPoint with the
        // same coordinates, give false before the cast is attempted.
        if (!(obj is DoublePoint))
        {
            return false;
        }
        var right = (DoublePoint) obj;
        // Delegates to operator == so Equals and the operators share the same exact comparison.
        return this == right;
    }

    /// <summary>
    /// Returns the hash code for this DoublePoint instance.
    /// </summary>
    /// <returns>A hash code for the current DoublePoint instance.</returns>
    public override int GetHashCode()
    {
        // Adds the two component hashes, so points equal under == produce equal hashes. Swapped
        // coordinates such as (1, 2) and (2, 1) also produce the same hash.
        return X.GetHashCode() + Y.GetHashCode();
    }

    /// <summary>
    /// Performs an explicit conversion from DoublePoint to IntPoint.
    /// </summary>
    /// <param name="from">The DoublePoint instance to be converted into IntPoint.</param>
    /// <returns>Returns a new IntPoint instance containing the values of the parameter.</returns>
    public static explicit operator IntPoint(DoublePoint from)
    {
        // The cast truncates toward zero, so (2.7, -1.7) becomes (2, -1); ToRoundedIntPoint gives
        // nearest-integer results instead.
        return new IntPoint((int) from.X, (int) from.Y);
    }

    /// <summary>
    /// Performs an explicit conversion from DoublePoint to FloatPoint.
    /// </summary>
    /// <param name="from">The DoublePoint instance to be converted into FloatPoint.</param>
    /// <returns>Returns a new FloatPoint instance containing the values of the parameter.</returns>
    public static explicit operator FloatPoint(DoublePoint from)
    {
        // Narrowing to float keeps about seven significant digits, so large or very precise
        // coordinates can lose precision.
        return new FloatPoint((float) from.X, (float) from.Y);
    }

    /// <summary>
    /// Rounds the values of the point to the nearest integer and returns the result as a <see cref="IntPoint"/>.
    /// </summary>
    /// <returns>A <see cref="IntPoint"/> instance representing the values of the current instance.</returns>
    public IntPoint ToRoundedIntPoint()
    {
        // Math.Round with no mode rounds halves to the nearest even integer, so (2.5, 3.5) becomes
        // (2, 4) and (-2.5, 0.4) becomes (-2, 0).
        return new IntPoint((int)Math.Round(X), (int)Math.Round(Y));
    }

    /// <summary>
    /// Returns a string that represents the current DoublePoint instance.
    /// </summary>
    /// <returns>A string that represents the current DoublePoint instance.</returns>
    public override string ToString()
    {
        // The invariant culture keeps a dot as the decimal separator whatever the thread's
        // culture, so (1.5, 2) prints as 1.5, 2.
        return string.Format(CultureInfo.InvariantCulture, "{0}, {1}", X, Y);
    }

    public double Length()
    {
        // Distance from the origin, equal to DistanceTo(new DoublePoint(0, 0)); for (3, 4) it is
        // 5.
        return Math.Sqrt(this.X * this.X + this.Y * this.Y);
    }
}
