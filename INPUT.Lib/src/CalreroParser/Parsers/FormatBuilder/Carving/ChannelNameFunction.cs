/*
 * Carves the frame's ChannelName. The parsed rule value is boxed and turned into a string by
 * AsString, and the base class assigns that string.
 */
using System.Globalization;
using System.Linq.Expressions;

namespace INPUT.Lib.CalreroParser.Parsers.FormatBuilder.Carving;

public class ChannelNameFunction(FormatBuilderRule formatRule, string ruleText)
    : CarvingFunction<string>(formatRule, nameof(CalreroParsedFrame.ChannelName), ruleText)
{
    protected override Expression Parse()
    {
        Expression value = Expression.Convert(base.Parse(), typeof(object));
        return Expression.Call(typeof(ChannelNameFunction), nameof(AsString), null, value);
    }

    private static string? AsString(object? value)
    {
        // A char becomes its numeric code, so 'A' gives "65". Null stays null, and other values
        // use ToString.
        return value switch
        {
            string sValue => sValue,
            char cValue => ((int)cValue).ToString(CultureInfo.InvariantCulture),
            null => null,
            _ => value.ToString()
        };
    }
}
