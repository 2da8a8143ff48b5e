/*
 * Holds a string key/value pair that both protobuf (fields 1 and 2) and Newtonsoft.Json can
 * serialize. With opt-in mode, JSON includes only members marked JsonProperty. The constants name
 * keys the rest of the program can look up.
 */
using System.Text.Json.Serialization;
using Newtonsoft.Json;
using ProtoBuf;

namespace INPUT.Lib.Models;

[ProtoContract]
[JsonObject(MemberSerialization.OptIn)]
public class IndexMetadata
{
    public const string IndexTypeKey = "IndexType";

    public const string StreamFileKey = "StreamFile";

    public const string HasTimecodeKey = "HasTimecode";

    public const string PersistWithProjectKey = "PersistWithProject";

    [ProtoMember(1)]
    [JsonProperty(PropertyName = "Key")]
    public string Key { get; set; } = string.Empty;

    [ProtoMember(2)]
    [JsonProperty(PropertyName = "Value")]
    public string Value { get; set; }

    /// <summary>
    /// Compares both strings ordinally. This overload does not check other for null; Equals(object)
    /// calls it only after the null and type checks.
    /// </summary>
    protected bool Equals(IndexMetadata other)
    {
        return string.Equals(Key, other.Key, StringComparison.Ordinal)
               && string.Equals(Value, other.Value, StringComparison.Ordinal);
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }

        if (ReferenceEquals(this, obj))
        {
            return true;
        }

        if (obj.GetType() != GetType())
        {
            return false;
        }

        return Equals((IndexMetadata)obj);
    }

    public override int GetHashCode()
    {
        // Lets the multiply by 397 wrap on overflow instead of throwing in a checked build. A null
        // Key or Value adds 0.
        unchecked
        {
            return ((Key != null ? Key.GetHashCode(StringComparison.Ordinal) : 0) * 397)
                   ^ (Value != null ? Value.GetHashCode(StringComparison.Ordinal) : 0);
        }
    }
}
