using System;
using System.Diagnostics;
using Newtonsoft.Json;

namespace INPUT.Models;

/// <summary>   A physical size. </summary>
public class PhysicalSize : IEquatable<PhysicalSize>,
                            IFormattable
{
    /// <summary>   Default constructor. </summary>
    public PhysicalSize()
    {
    }

    /// <summary>   Creates a size with the given value and units. </summary>
    ///
    /// <param name="value">    The value. </param>
    /// <param name="units">    The units of the value. </param>
    public PhysicalSize(decimal value, Unit units)
    {
        Value = value;
        Units = units;
    }

    #region PROPERTIES

    /// <summary>   Gets or sets the value. </summary>
    [JsonProperty("Value")]
    public decimal Value { get; set; }

    /// <summary>   Gets or sets the units of the value. </summary>
    [JsonProperty("Units")]
    public Unit Units { get; set; }

    #endregion

    #region METHODS

    /// <summary>   Gets a value as the desired units. </summary>
    ///
    /// <exception cref="ArgumentException">        If the desired unit has no value. </exception>
    /// <exception cref="InvalidOperationException">Thrown when an operation is not valid. </exception>
    ///
    /// <param name="units">    The desired units for the  value. </param>
    ///
    /// <returns>   The physical size value in the desired units. </returns>
    public decimal GetValueAs(Unit units)
    {
        // Zero is the default of Unit, so a size cannot be asked for in an unset unit; every other
        // unset or unknown pairing reaches the InvalidOperationException arm below.
        if (units == default)
        {
            throw new ArgumentException("Unit value is not in the allowed range",
                nameof(units));
        }

        // Factors are exact decimals: 1 in = 0.0254 m and 1 ft = 0.3048 m = 12 in, so 6 ft gives
        // 72 in or 1.8288 m. Dividing by these factors can leave a repeating decimal rounded to 28
        // digits.
        return (Units, units) switch
               {
                   var (x, y) when x == y => Value,
                   (Unit.Inches, Unit.Feet) => Value / 12.0m,
                   (Unit.Inches, Unit.Meters) => Value * 0.0254m,
                   (Unit.Feet, Unit.Inches) => Value * 12.0m,
                   (Unit.Feet, Unit.Meters) => Value * 0.3048m,
                   (Unit.Meters, Unit.Inches) => Value / 0.0254m,
                   (Unit.Meters, Unit.Feet) => Value / 0.3048m,
                   _ => throw new InvalidOperationException()
               };
    }

    /// <summary>   Physical size equality comparison. </summary>
    ///
    /// <param name="other">    The physical size to compare against. </param>
    ///
    /// <returns>   True if equal, false if not. </returns>
    public bool Equals(PhysicalSize? other)
    {
        // Sizes match only on the same value and the same unit, so 1 ft and 12 in are not equal
        // even though they convert to each other.
        if (other == null) return false;
        if (ReferenceEquals(this, other)) return true;
        return Value    == other.Value
            && Units == other.Units;
    }

    /// <summary>   Equality comparison. </summary>
    ///
    /// <param name="obj">  The object. </param>
    ///
    /// <returns>   True if equal, false if not. </returns>
    public override bool Equals(object? obj)
    {
        if (obj is null) return false;
        if (ReferenceEquals(this, obj)) return true;
        // Exact type check keeps a derived type from comparing equal to a base instance, so
        // equality stays symmetric.
        if (obj.GetType() != GetType()) return false;
        return Equals((PhysicalSize) obj);
    }

    /// <inheritdoc cref="object.GetHashCode"/>
    public override int GetHashCode()
    {
        // Uses the same two fields as Equals, so equal sizes always hash alike.
        return (Value.GetHashCode() * 397) ^ (int) Units;
    }

    /// <inheritdoc cref="IFormattable"/>
    public string ToString(string?    format,
                           IFormatProvider? formatProvider)
    {
        // The decimal extremes stand for an unbounded size and print as the infinity sign followed
        // by the unit.
        return Value is decimal.MinValue or decimal.MaxValue
                   ? $"∞ {Units}"
                   : $"{Value.ToString(format, formatProvider)}, {Units}";
    }

    /// <inheritdoc cref="IFormattable"/>
    public string ToString(string format)
    {
        return ToString(format, System.Globalization.CultureInfo.CurrentCulture);
    }

    /// <inheritdoc cref="object" />
    public override string ToString()
    {
        // Custom format "0.0" shows the value rounded to one decimal place.
        return ToString("0.0", System.Globalization.CultureInfo.CurrentCulture);
    }

    #endregion

    #region OPERATORS

    /// <summary>
    ///     Create a size with the value of this size multiplied by the
    ///     argument value.
    /// </summary>
    ///
    /// <exception cref="ArgumentNullException">                Thrown when one or more required arguments
    ///                                                         are null. </exception>
    ///
    /// <param name="size">     A PhysicalSize to process. </param>
    /// <param name="value">    A value. </param>
    ///
    /// <returns>   A
    ///             <see cref="PhysicalSize" />.
    /// </returns>
    public static PhysicalSize operator *(PhysicalSize size, decimal value)
    {
        Debug.Assert(size != null, nameof(size) + " != null");
        ArgumentNullException.ThrowIfNull(size, nameof(size));

        // The result keeps the unit of the size; the scalar has no unit.
        return new PhysicalSize(value * size.Value, size.Units);
    }

    /// <summary>
    ///     Create a size with the value of the argument value multiplied by
    ///     this size.
    /// </summary>
    ///
    /// <exception cref="ArgumentNullException">    Thrown when one or more required arguments are null. </exception>
    ///
    /// <param name="value">    A value. </param>
    /// <param name="size">     A PhysicalSize to process. </param>
    ///
    /// <returns>   A <see cref="PhysicalSize" />. </returns>
    public static PhysicalSize operator *(decimal value, PhysicalSize size)
    {
        Debug.Assert(size != null, nameof(size) + " != null");
        ArgumentNullException.ThrowIfNull(size, nameof(size));

        return new PhysicalSize(value * size.Value, size.Units);
    }

    /// <summary>
    ///     Creates a size with the value whose numerator is the argument value
    ///     and whose denominator is the value of the size.
    /// </summary>
    /// <exception cref="ArgumentNullException">                Thrown when one or more required arguments
    ///                                                         are null. </exception>
    /// <param name="value">    A value. </param>
    /// <param name="size">     A PhysicalSize to process. </param>
    /// <returns>   A <see cref="PhysicalSize" />. </returns>
    public static PhysicalSize operator /(decimal value, PhysicalSize size)
    {
        Debug.Assert(size != null, nameof(size) + " != null");
        ArgumentNullException.ThrowIfNull(size, nameof(size));

        // The value is inverted but the unit is kept, so 2 / (4 ft) gives 0.5 ft, not a per-foot
        // quantity. A zero size value throws DivideByZeroException.
        return new PhysicalSize(value / size.Value, size.Units);
    }

    /// <summary>   Size division. </summary>
    ///
    /// <exception cref="ArgumentNullException">    Thrown when one or more required arguments are null. </exception>
    ///
    /// <param name="size">     A PhysicalSize to process. </param>
    /// <param name="value">    A value. </param>
    ///
    /// <returns>   A <see cref="PhysicalSize" />. </returns>
    public static PhysicalSize operator /(PhysicalSize size, decimal value)
    {
        Debug.Assert(size != null, nameof(size) + " != null");
        ArgumentNullException.ThrowIfNull(size, nameof(size));

        // A zero divisor throws DivideByZeroException.
        return new PhysicalSize(size.Value / value, size.Units);
    }

    /// <summary>   Addition operation. </summary>
    ///
    /// <exception cref="ArgumentNullException">    Thrown when one or more required arguments are null. </exception>
    ///
    /// <param name="first">    The first. </param>
    /// <param name="second">   The second. </param>
    ///
    /// <returns>   A <see cref="PhysicalSize" />. </returns>
    public static PhysicalSize operator +(PhysicalSize first, PhysicalSize second)
    {
        Debug.Assert(first  != null, nameof(first)  + " != null");
        Debug.Assert(second != null, nameof(second) + " != null");
        ArgumentNullException.ThrowIfNull(first, nameof(first));
        ArgumentNullException.ThrowIfNull(second, nameof(second));

        // The result is in the first operand's unit: 1 ft + 6 in gives 1.5 ft, and 6 in + 1 ft
        // gives 18 in.
        return new PhysicalSize(first.Value + second.GetValueAs(first.Units), first.Units);
    }

    #endregion
}
