/*
 * Boolean combiners; And is 0 and Or is 1 by declaration order.
 */
namespace INPUT.Lib.CalreroParser.Parsers.FormatBuilder.FileFormatProcessing;

public enum FormatOperatorEnum
{
    And,
    Or,
}
