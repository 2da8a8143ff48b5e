/*
 * Carves a nullable DateTime into the frame's Timestamp using the base parsing unchanged.
 */
using System;

namespace INPUT.Lib.CalreroParser.Parsers.FormatBuilder.Carving;

public class DateTimeFunction(FormatBuilderRule formatRule, string ruleText)
    : CarvingFunction<DateTime?>(formatRule, nameof(CalreroParsedFrame.Timestamp), ruleText)
{
    public DateTimeFunction(string ruleText)
        : this(new FormatBuilderRule(), ruleText) { }
}
