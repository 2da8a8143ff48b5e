/*
 * Base record for Vision metadata that wraps one decoded NRBF class record and offers typed
 * lookups of its members, which return null when a member is absent. Derived records build their
 * properties on these lookups. Parse decodes a record and wraps it. Printing, hashing and equality
 * rest only on the runtime type and Record.
 */
using System.Formats.Nrbf;
using System.Text;
using System.Runtime.CompilerServices;

namespace INPUT.Lib.CalreroParser.Parsers.Vision.Models;

#pragma warning disable CA1812

internal abstract partial record VisionMetadataBase
{
    /// <summary>
    /// Must be set before any accessor runs, since every lookup dereferences it; Parse sets it
    /// through the initializer.
    /// </summary>
    public ClassRecord Record { get; init; } = null!;

    public static T Parse<T>(Stream stream) where T : VisionMetadataBase, new()
    {
        // Decodes one class record from the stream's current position and leaves the stream open,
        // so the caller can keep reading after it.
        var metadata = NrbfDecoder.DecodeClassRecord(stream, leaveOpen: true);
        return new T { Record = metadata };
    }

    protected short? Int16(string member)
    {
        return Value<short>(member);
    }

    protected int? Int32(string member)
    {
        return Value<int>(member);
    }

    protected double? Double(string member)
    {
        return Value<double>(member);
    }

    /// <summary>Null when the member is absent or holds another type.</summary>
    protected T? Value<T>(string member) where T : struct
        => Record.HasMember(member) && Record.GetRawValue(member) is T value ? value : null;

    /// <summary>
    /// Returns null only when the member is absent; otherwise the result is whatever GetString
    /// gives.
    /// </summary>
    protected string? String(string member)
    {
        if (!Record.HasMember(member))
            return null;

        return Record.GetString(member);
    }

    public override string ToString()
    {
        var stringBuilder = new StringBuilder();
        stringBuilder.Append("VisionMetadataBase");
        stringBuilder.Append(" { ");
        if (PrintMembers(stringBuilder))
        {
            stringBuilder.Append(' ');
        }
        stringBuilder.Append('}');
        return stringBuilder.ToString();
    }

    protected virtual bool PrintMembers(StringBuilder builder)
    {
        // Throws InsufficientExecutionStackException rather than overflowing the stack when
        // printing nests too deeply.
        RuntimeHelpers.EnsureSufficientExecutionStack();

        builder.Append("Record = ");
        builder.Append(Record);
        return true;
    }

    public override int GetHashCode()
    {
        return EqualityComparer<Type>.Default.GetHashCode(EqualityContract) * -1521134295 + EqualityComparer<ClassRecord>.Default.GetHashCode(Record);
    }

    /// <summary>
    /// Two records are equal only when they have the same runtime type and Records that the default
    /// comparer treats as equal.
    /// </summary>
    public virtual bool Equals(VisionMetadataBase? other)
    {
        return (object)this == other || other is not null && EqualityContract == other.EqualityContract && EqualityComparer<ClassRecord>.Default.Equals(Record, other.Record);
    }

    protected VisionMetadataBase(VisionMetadataBase original)
    {
        Record = original.Record;
    }

    protected VisionMetadataBase()
    {
    }
}
