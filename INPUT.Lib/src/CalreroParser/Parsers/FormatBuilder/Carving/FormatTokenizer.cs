/*
 * Splits a format rule string into tokens using one generated regular expression whose
 * alternatives are tried in order. Whichever named group matched decides the TokenType.
 * Enumeration is lazy and reruns the regex every time, so a bad token throws FormatException only
 * when the enumerator reaches it. Identifiers that are keys of Parser.Functions become Function
 * tokens.
 */
using System.Text.RegularExpressions;

namespace INPUT.Lib.CalreroParser.Parsers.FormatBuilder.Carving;

public partial class FormatTokenizer(string input) : IEnumerable<Token>
{
    /// <summary>
    /// At each position the alternatives are tried left to right, which settles ambiguous text.
    /// "0A" fails Number because no word boundary follows the 0, so it becomes RawBytes. "12 34"
    /// fails Number because hex follows, so it becomes one RawBytes token. "DB(" fails RawBytes
    /// because "(" follows, so it becomes an Identifier. A lone letter falls to the unnamed \S+
    /// branch, since identifiers need two characters.
    /// </summary>
    [GeneratedRegex(""""
                    \s*(?x: 
                        (?<Operator> [-+*/,()] )

                        # Square brackets with hex are byte arrays. X is a
                        #   placeholder for a fuzzy match
                        | (\[ (?<ByteArray> [A-F0-9x\s]+ )\])
                        
                        # A number is either 0, or digits not starting with 0.
                        #   Leading zeroes are assumed to be RawBytes, and there
                        #   is a challenge here in the ambiguity of numbers like '12'
                        #   which is why we've added the [] byte array
                        | (?<Number> (0|[1-9]\d*)\b(?!\s*[A-Fa-f0-9]) )

                        # Repeated hex characters that don't satisfy the Number match
                        #   are treated as bytes. We validate that it isn't followed 
                        #   by ( to not match a function name like DB as hex bytes.
                        | (?<RawBytes> ([A-Fa-f0-9x]{2}\s*)+\b (?!\())

                        # Variables are square brackets with a name. As of today,
                        #   no variables would be mistaken for Hex bytes but there
                        #   may need to be some handling for that in the future.
                        | \[(?<Variable> [A-Za-z0-9\s]+ )\]
                        
                        | (?<True> TRUE )
                        | (?<False> FALSE )

                        # Any other text should match as an identifier. These can be
                        #   function names, decoding formats, etc.
                        | (?<Identifier> [A-Za-z][A-Za-z0-9]+ )

                        # Match any other non-whitespace as a bad token. If we *didn't*
                        #   do this, then it's possible to put garbage in the middle
                        #   of an expression without seeing it as an error.
                        | \S+
                    )\s*
                    """"
        , RegexOptions.IgnoreCase | RegexOptions.IgnorePatternWhitespace | RegexOptions.ExplicitCapture, "en-US")]
    private static partial Regex Parser();

    public IEnumerator<Token> GetEnumerator()
    {
        // Operator tokens keep match.Value, which includes surrounding whitespace, while every
        // other kind takes the text of its named group.
        var parser = Parser().Matches(input).Cast<Match>();
        foreach(var match in parser) 
        {
            // A match from the catch-all branch has no named group, so it reaches the final else
            // and throws instead of being skipped. Bracketed and bare hex both become ByteArray
            // tokens, and the parser later tells fuzzy from exact by an 'x' in the text.
            if(match.Groups["Operator"] is { Success: true } group)
                yield return group.Value switch
                {
                    "+" => new(match.Value, TokenType.Add),
                    "-" => new(match.Value, TokenType.Subtract),
                    "*" => new(match.Value, TokenType.Multiply),
                    "/" => new(match.Value, TokenType.Divide),
                    "," => new(match.Value, TokenType.Separator),
                    "(" => new(match.Value, TokenType.OpenParenthesis),
                    ")" => new(match.Value, TokenType.CloseParenthesis),
                    _ => throw new FormatException("Unrecognized token: " + match.Value)
                };
            else if (match.Groups["Number"] is { Success: true } numberMatch)
                yield return new(numberMatch.Value, TokenType.Number);
            else if(match.Groups["Identifier"] is { Success: true } identifierMatch)
            {
                // The lookup uses the case-insensitive comparer of Parser.Functions, so "db" and
                // "DB" both become Function tokens. Other names, such as a WAV format name, stay
                // Identifier.
                var type = Carving.Parser.Functions.ContainsKey(identifierMatch.Value) ? TokenType.Function : TokenType.Identifier;
                yield return new(identifierMatch.Value, type);
            }
            else if(match.Groups["RawBytes"] is { Success: true } rawBytesMatch)
                yield return new(rawBytesMatch.Value, TokenType.ByteArray);
            else if(match.Groups["ByteArray"] is { Success: true } byteArrayMatch)
                yield return new(byteArrayMatch.Value, TokenType.ByteArray);
            else if(match.Groups["Variable"] is { Success: true } variableMatch)
                yield return new(variableMatch.Value, TokenType.Variable);
            else if(match.Groups["True"] is { Success: true } trueMatch)
                yield return new(trueMatch.Value, TokenType.True);
            else if(match.Groups["False"] is { Success: true } falseMatch)
                yield return new(falseMatch.Value, TokenType.False);
            else
                throw new FormatException("Unrecognized token: " + match.Value);
        }
    }

    /// <summary>
    /// Delegates to the generic enumerator, so enumerating through either interface reruns the
    /// regex.
    /// </summary>
    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
}
