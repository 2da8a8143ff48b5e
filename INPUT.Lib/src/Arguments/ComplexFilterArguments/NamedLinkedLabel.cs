using System;
using INPUT.Common.ComponentModel;
using INPUT.Lib.Models;

namespace INPUT.Lib.Arguments.ComplexFilterArguments;

/// <summary>
/// A <see cref="IFfmpegFilterComplexLinkLabel"/>
/// that is matched using a child spec via name instead of being indexed
/// </summary>
/// <remarks>
/// Since this label type is matched by name, we can only use it for stream inputs with a single
/// stream type and only within the scope of the current graph (it does not need to be input to
/// that specific graph, but only graphs that have access to that label can use a named link for input)
/// </remarks>
internal class NamedLinkedLabel
    : IFfmpegFilterComplexLinkLabel
{
    private readonly string _Name;

    public NamedLinkedLabel(string name, StreamTypes streamTypes, int inputFileIndex)
    {
        ArgumentNullException.ThrowIfNull(name);

        _Name = name;
        StreamTypes = streamTypes;
        InputFileIndex = inputFileIndex;
    }

    /// <summary>
    /// The filter and map labels are both the bracketed name, so "wm" gives "[wm]".
    /// </summary>
    public string FilterLabel => $"[{_Name}]";

    public string MapLabel => $"[{_Name}]";

    public StreamTypes StreamTypes { get; }

    public int InputFileIndex { get; }

    /// <inheritdoc />
    public override string ToString()
    {
        return FilterLabel;
    }

    /// <summary>
    /// Only the name is compared, ordinally. Two labels with the same name but a different stream
    /// type or file index are equal.
    /// </summary>
    private bool Equals(NamedLinkedLabel other)
    {
        return string.Equals(_Name, other._Name, StringComparison.Ordinal);
    }

    /// <inheritdoc />
    public override bool Equals(object? obj)
    {
        if (obj is null) { return false; }
        if (ReferenceEquals(this, obj)) { return true; }
        // An exact type match is required, so a subclass instance never equals a base instance.
        if (obj.GetType() != GetType()) { return false; }

        return Equals((NamedLinkedLabel)obj);
    }

    /// <inheritdoc />
    public override int GetHashCode()
    {
        // The hash uses the name only, to stay consistent with Equals.
        return (_Name?.GetHashCode(StringComparison.Ordinal) ?? 0);
    }
}
