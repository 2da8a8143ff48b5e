/*
 * Wraps rule text as a bool-valued CarvingFunction with an empty second argument.
 */
namespace INPUT.Lib.CalreroParser.Parsers.FormatBuilder.Carving;

public class FrameIfThenFunction(FormatBuilderRule formatRule, string ruleText) : CarvingFunction<bool>(formatRule, string.Empty, ruleText)
{ 
}
