/*
 * Token kinds numbered 0 to 14 by declaration order; inserting a member shifts every later number.
 */
namespace INPUT.Lib.CalreroParser.Parsers.FormatBuilder.Carving;

public enum TokenType
{
    None,
    Number,
    Variable,
    ByteArray,
    Function,
    Identifier,

    Add,
    Subtract,
    Multiply,
    Divide,

    True,
    False,

    Separator,

    OpenParenthesis,
    CloseParenthesis,
}
