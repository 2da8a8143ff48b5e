using System.Linq.Expressions;

namespace INPUT.Lib.CalreroParser.Parsers.FormatBuilder.Carving;

/// <summary>This function will find the Frame Rate for a Frame, using the last known overridden rate.</summary>
public class FrameRateFunction(
    FormatBuilderRule formatRule, string ruleText) : CarvingFunction<double?>(formatRule, nameof(CalreroParsedFrame.FrameRate), ruleText)
{
    protected override Expression Parse()
    {
        // The expression is always evaluated, but its value is only used when the previous frame
        // gives none.
        var measured = base.Parse();

        // if Frame.PreviousFrame is a CalreroParsedFrame:
        var previous = Expression.Property(FormatBuilderRule.Frame, nameof(CalreroParsedFrame.PreviousFrame));
        // The rate is read from the previous frame's own FrameRate, so the first known rate
        // carries forward to every later frame.
        var value = Expression.Property(previous, Property);
        // PreviousFrame of any other type, or no previous frame, yields null so the measured value
        // is used.
        var nullable = Expression.Condition(
            Expression.TypeIs(previous, typeof(CalreroParsedFrame)),
            value,
            Expression.Default(typeof(double?)));

        return Expression.Coalesce(
            nullable,
            measured);
    }
}
