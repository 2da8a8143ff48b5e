/*
 * Header metadata record that adds one derived value, IndexStart, on top of the class record it
 * wraps. Printing and equality defer to the base, since IndexStart is computed from Record and
 * holds no state of its own.
 */
using System.Formats.Nrbf;
using System.Text;

namespace INPUT.Lib.CalreroParser.Parsers.Vision.Models;

#pragma warning disable CA1812

internal record VisionHeader : VisionMetadataBase
{
    /// <summary>
    /// Scans the record's member values for the nested class record whose type is the Map and reads
    /// its 'index start' member. It is null when no such map or member exists, and SingleOrDefault
    /// throws if two maps match.
    /// </summary>
    public long? IndexStart =>
        Record.MemberNames
              .Select(Record.GetRawValue)
              .OfType<ClassRecord>()
              .SingleOrDefault(static r => r.TypeName.FullName == "lbd.Common.Runtime.Serialization.Map")
              is { } map && map.HasMember("index start") ?
            map.GetInt64("index start") :
            null;

    public override string ToString()
    {
        var stringBuilder = new StringBuilder();
        stringBuilder.Append("VisionHeader");
        stringBuilder.Append(" { ");
        if (PrintMembers(stringBuilder))
        {
            stringBuilder.Append(' ');
        }
        stringBuilder.Append('}');
        return stringBuilder.ToString();
    }

    protected override bool PrintMembers(StringBuilder builder)
    {
        if (base.PrintMembers(builder))
        {
            builder.Append(", ");
        }
        builder.Append("IndexStart = ");
        builder.Append(IndexStart);
        return true;
    }

    public override int GetHashCode() => base.GetHashCode();

    public virtual bool Equals(VisionHeader? other) => (object)this == other || base.Equals(other);

    protected VisionHeader(VisionHeader original) : base(original) { }

    public VisionHeader() { }
}
