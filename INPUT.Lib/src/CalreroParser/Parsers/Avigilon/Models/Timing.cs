/*
 * Deserializes a protobuf message down a fixed chain of nested fields, 100 then 2 then 12, to a
 * raw long. That long is exposed as Timestamp after being halved and passed through
 * ToAvigilonDateTime. A missing level at any depth gives a null Timestamp. ToString prints only
 * that timestamp.
 */
using ProtoBuf;
using System.Runtime.CompilerServices;
using System.Text;

namespace INPUT.Lib.CalreroParser.Parsers.Avigilon.Models;

[ProtoContract]
public record Timing
{
    /// <summary>
    /// Only field 100 is mapped on this level, so protobuf-net skips every other field number.
    /// </summary>
    [ProtoMember(100)]
    private Data100? Payload { get; init; }
    
    public DateTime? Timestamp => Payload?.Timing?.Timestamp;
    
    public override string ToString()
    {
        StringBuilder stringBuilder = new StringBuilder();
        stringBuilder.Append("Timing");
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
        RuntimeHelpers.EnsureSufficientExecutionStack();
        builder.Append("Timestamp = ");
        builder.Append(Timestamp.ToString());
        return true;
    }

    [ProtoContract]
    private record Data100
    {
        [ProtoMember(2)]
        public Parameters? Timing { get; init; }
    }
    
    [ProtoContract]
    private record Parameters
    {
        [ProtoMember(12)]
        private long? RawTimestamp { get; init; }
        
        /// <summary>
        /// Integer division halves the raw value before conversion and truncates odd values, so
        /// 2001 becomes 1000. A null raw value stays null.
        /// </summary>
        public DateTime? Timestamp => (RawTimestamp / 2)?.ToAvigilonDateTime();
        
        public override string ToString()
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append("Parameters");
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
            RuntimeHelpers.EnsureSufficientExecutionStack();
            builder.Append("Timestamp = ");
            builder.Append(Timestamp.ToString());
            return true;
        }
    }
}
