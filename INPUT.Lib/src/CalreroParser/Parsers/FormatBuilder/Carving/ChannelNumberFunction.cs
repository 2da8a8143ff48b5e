/*
 * Carves the frame's StreamIndex as an int. With an empty rule, the index is copied from the
 * previous frame if there is one, and is 0 otherwise. Otherwise the parsed value goes to this
 * instance's AsNumber. Strings are mapped to sequential indices, null gives 0, and other values go
 * through Convert.ToInt32.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq.Expressions;

namespace INPUT.Lib.CalreroParser.Parsers.FormatBuilder.Carving;

public class ChannelNumberFunction(FormatBuilderRule formatRule, string ruleText)
    : CarvingFunction<int>(formatRule, nameof(CalreroParsedFrame.StreamIndex), ruleText)
{
    /// <summary>
    /// Lookup lives as long as this instance, because the compiled expression holds this instance
    /// as a constant.
    /// </summary>
    private Dictionary<string, int> Lookup { get; } = [];

    protected override Expression Parse()
    {
        if (string.IsNullOrWhiteSpace(RuleText))
        {
            MemberExpression previousMember = Expression.Property(FormatBuilderRule.Frame, nameof(CalreroParsedFrame.PreviousFrame));
            MemberExpression indexMember = Expression.Property(previousMember, Property);
            // TypeIs is false for null, so the previous index is read only when a previous frame
            // exists.
            return Expression.Condition(
                Expression.TypeIs(previousMember, typeof(CalreroParsedFrame)),
                indexMember,
                Expression.Default(typeof(int))
            );
        }

        Expression inner = base.Parse();
        // AsNumber is an instance method, so it is found by reflection and called on a constant
        // reference to this.
        System.Reflection.MethodInfo method = GetType()
            .GetMethod(nameof(AsNumber), System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic) ?? throw new InvalidOperationException("Could not load method");
        return Expression.Call(Expression.Constant(this), method, Expression.Convert(inner, typeof(object)));
    }

    private int AsNumber(object value)
    {
        return value switch
        {
            string svalue => FromString(value.ToString()!),
            null => 0,
            _ => Convert.ToInt32(value, CultureInfo.InvariantCulture)
        };
    }

    private int FromString(string value)
    {
        value ??= string.Empty;
        if (!Lookup.TryGetValue(value, out int intValue))
        {
            // Each new string gets the current count: the first distinct string gets 0, the next
            // gets 1, and a repeated string returns its earlier index.
            Lookup[value] = intValue = Lookup.Count;
        }
        return intValue;
    }
}
