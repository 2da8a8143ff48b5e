namespace INPUT.Lib.CalreroParser.Parsers.FormatBuilder.Length;

/// <summary>Marks a record field whose byte length is fixed (<see cref="StaticValue"/> bytes).</summary>
[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
public sealed class FixedSizeAttribute : Attribute
{
    public int StaticValue { get; set; }
}

/// <summary>The unit a record field's stored number counts in.</summary>
public enum UnitType
{
    Bytes,
    Minutes,
}

/// <summary>Marks a record field whose stored number counts in <see cref="Unit"/>.</summary>
[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
public sealed class UnitAttribute(UnitType unit) : Attribute
{
    public UnitType Unit { get; } = unit;
}

/// <summary>Marks a record field stored in the encoding <typeparamref name="TEncoding"/>.</summary>
[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
public sealed class ComplexAttribute<TEncoding> : Attribute;

/// <summary>An OLE Automation date: a little-endian double of days since 1899-12-30.</summary>
public sealed class OleDate;
