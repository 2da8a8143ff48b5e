/*
 * Builds an expression that yields a byte array. An empty or whitespace rule gives an empty array.
 * Otherwise the parsed rule value is boxed and passed to AsByteArray, which accepts byte arrays,
 * AacHeader values through their explicit conversion, or any byte sequence.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using INPUT.Lib.Utilities;

namespace INPUT.Lib.CalreroParser.Parsers.FormatBuilder.Carving;

public class AsBytesFunction(FormatBuilderRule formatRule, string property, string ruleText)
    : CarvingFunction<byte[]>(formatRule, property, ruleText)
{
    protected override Expression Parse()
    {
        if (string.IsNullOrWhiteSpace(RuleText))
        {
            return Expression.Call(typeof(Array), nameof(Array.Empty), [typeof(byte)]);
        }

        Expression value = Expression.Convert(base.Parse(), typeof(object));
        return Expression.Call(typeof(AsBytesFunction), nameof(AsByteArray), null, value);
    }

    private static byte[] AsByteArray(object value)
    {
        // Any other value, including null, falls to the last arm and yields an empty array.
        return value switch
        {
            byte[] bytes => bytes,
            AacHeader acc => (byte[])acc,
            IEnumerable<byte> bytes => bytes.ToArray(),
            _ => []
        };
    }
}
