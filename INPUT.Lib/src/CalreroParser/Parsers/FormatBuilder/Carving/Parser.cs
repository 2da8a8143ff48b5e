/*
 * Turns a token list into one expression tree by recursive descent, moving a forward-only cursor,
 * _Position, through the tokens. Precedence runs from add/subtract (lowest) through
 * multiply/divide and unary minus to primaries. Each binary level loops, so operators group left
 * to right. Primaries become constants, FormatBuilderRule properties, or calls to the builders in
 * Functions. Arithmetic is done on long, except that + concatenates when its left side is a byte
 * sequence.
 */
using CommunityToolkit.Diagnostics;
using INPUT.Lib.Extensions;
using INPUT.Lib.Ffmpeg.Ffme;
using INPUT.Lib.CalreroParser.Parsers.FormatBuilder.Decoding;
using System.Globalization;
using System.Linq.Expressions;
using System.Reflection;

namespace INPUT.Lib.CalreroParser.Parsers.FormatBuilder.Carving;

public class Parser(FormatBuilderRule rule, IReadOnlyList<Token> tokens)
{
    /// <summary>
    /// Index of the next unread token. It only increases and may pass Tokens.Count.
    /// </summary>
    private int _Position = 0;

    /// <summary>
    /// Past the end this returns a None token with empty text instead of throwing.
    /// </summary>
    public Token Current => _Position < Tokens.Count ? Tokens[_Position] : new(string.Empty, TokenType.None);
    public FormatBuilderRule FormatRule { get; } = rule ?? throw new ArgumentNullException(nameof(rule));
    public IReadOnlyList<Token> Tokens { get; } = tokens ?? throw new ArgumentNullException(nameof(tokens));

    /// <summary>
    /// Advances even when already past the end, and returns false once no token remains at the new
    /// position.
    /// </summary>
    public bool MoveNext()
    {
        _Position++;
        return _Position < Tokens.Count;
    }

    public Expression Parse() => ParseAddSubtract();

    private Expression ParseAddSubtract()
    {
        var left = ParseMultiplyDivide();

        // Looping instead of recursing makes operators left-associative: 10 - 4 - 3 becomes (10 -
        // 4) - 3 = 3.
        while (_Position < Tokens.Count)
        {
            var token = Tokens[_Position];
            if (token.Type is not TokenType.Add and not TokenType.Subtract)
                break;

            MoveNext();
            var right = ParseMultiplyDivide();
            left = token.Type switch
            {
                TokenType.Add => AddWithLinq(left, right),
                TokenType.Subtract => Subtract(left, right),
                _ => throw new InvalidOperationException()
            };
        }

        return left;
    }

    private Expression ParseMultiplyDivide()
    {
        // Operands come from the tighter level, so 2 + 3 * 4 becomes 2 + (3 * 4) = 14.
        var left = ParseUnaryNegation();

        while (_Position < Tokens.Count)
        {
            var token = Tokens[_Position];
            if (token.Type is not TokenType.Multiply and not TokenType.Divide)
                break;

            MoveNext();
            var right = ParseUnaryNegation();
            left = token.Type switch
            {
                TokenType.Multiply => Multiply(left, right),
                TokenType.Divide => Divide(left, right),
                _ => throw new InvalidOperationException()
            };
        }

        return left;
    }

    private Expression ParseUnaryNegation()
    {
        // Only one leading minus is handled, and it applies to a primary. So -2 * 3 is (-2) * 3,
        // while "- -5" throws because the second minus reaches ParsePrimary as an unexpected
        // token.
        if (_Position < Tokens.Count && Tokens[_Position].Type == TokenType.Subtract)
        {
            MoveNext();
            return Expression.Negate(ParsePrimary());
        }
        return ParsePrimary();
    }

    private Expression ParsePrimary()
    {
        Expression ParseVariable(Token token)
        {
            // Spaces are removed before the reflection lookup, so [Ab Cd] looks up a property
            // named AbCd. The property is read from FormatRule and must hold an Expression.
            var clean = token.Value
                .Replace(" ", string.Empty, StringComparison.OrdinalIgnoreCase)
                .Trim();

            var property = 
                typeof(FormatBuilderRule).GetProperty(clean) 
                ?? throw new InvalidOperationException($"Could not find property {token.Value} on {nameof(FormatBuilderRule)}.");

            return property.GetValue(FormatRule) as Expression
                ?? throw new InvalidOperationException($"Property {property.Name} is not an Expression.");
        }

        Expression ParseByteArray(Token token)
        {
            // An 'x' anywhere marks a fuzzy pattern, and the text is converted to FuzzyByteArray
            // unchanged. Otherwise spaces are stripped and HexToBytes produces a byte[] constant.
            return token.Value.Contains('x', StringComparison.OrdinalIgnoreCase)
                ? Expression.Constant((FuzzyByteArray)token.Value)
                : Expression.Constant(token.Value.Replace(" ", string.Empty).HexToBytes());
        }

        Expression ParseFunction(Func<IReadOnlyList<Expression>, Expression> builder)
        {
            // This runs after the function name was consumed, so the cursor must sit on '('. The
            // closing ')' is skipped only after the builder returns.
            Guard.IsBitwiseEqualTo(Tokens[_Position].Type, TokenType.OpenParenthesis);
            MoveNext(); // Skip '('
            var args = ParseFunctionArguments();
            var expression = builder(args);
            MoveNext(); // Skip ')'
            return expression;
        }
        
        var token = Tokens[_Position];
        if (token.Type == TokenType.OpenParenthesis)
        {
            MoveNext(); // Skip '('
            var expr = ParseAddSubtract();

            if (_Position >= Tokens.Count || Tokens[_Position].Type != TokenType.CloseParenthesis)
                throw new InvalidOperationException("Missing closing parenthesis.");

            MoveNext(); // Skip ')'
            return expr;
        }

        // The token is consumed before it is built, so ParseFunction starts on the token after the
        // function name.
        MoveNext();

        // A number too large for long fails its when clause and reaches the Unexpected token
        // error. Identifiers become plain string constants, which builders such as WAV and
        // GPSMERGE read back by pattern matching.
        return token.Type switch
        {
            TokenType.Number when long.TryParse(token.Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out var value) => Expression.Constant(value),
            TokenType.True => Expression.Constant(true),
            TokenType.False => Expression.Constant(false),
            TokenType.Identifier => Expression.Constant(token.Value),
            TokenType.Variable => ParseVariable(token),
            TokenType.ByteArray => ParseByteArray(token),
            TokenType.Function when Functions.TryGetValue(token.Value.Trim(), out var builder) => ParseFunction(builder),
            _ => throw new InvalidOperationException($"Unexpected token: {token}")
        };
    }

    private IReadOnlyList<Expression> ParseFunctionArguments()
    {
        var arguments = new List<Expression>();

        // For an empty call such as F(), no arguments are returned and ')' is left for
        // ParseFunction to skip.
        if (_Position < Tokens.Count && Tokens[_Position].Type == TokenType.CloseParenthesis)
            return arguments;

        while (true)
        {
            // Each argument is a full expression, so a call like DB(a + 4, ...) works. The loop
            // consumes each comma but stops on ')' without consuming it.
            arguments.Add(ParseAddSubtract());

            if (_Position >= Tokens.Count)
                throw new InvalidOperationException("Unexpected end of expression");

            if (Tokens[_Position].Type == TokenType.CloseParenthesis)
                break;

            if (Tokens[_Position].Type != TokenType.Separator)
                throw new InvalidOperationException("Expected comma separator");

            _Position++;
        }
        return arguments;
    }
    
    /// <summary>
    /// Keys compare ignoring case, and the tokenizer consults this same table to tag Function
    /// tokens.
    /// </summary>
    public static IReadOnlyDictionary<string, Func<IReadOnlyList<Expression>, Expression>> Functions { get; } = new Dictionary<string, Func<IReadOnlyList<Expression>, Expression>>(StringComparer.OrdinalIgnoreCase)
    {
        ["DB"       ] = Expressions.DistanceBetween,
        ["TU"       ] = Expressions.TakeUntil,
        ["FIRST"    ] = Expressions.First,
        ["WAV"      ] = Expressions.Wave,
        ["ADTS"     ] = Expressions.Adts,
        ["GPSMERGE" ] = Expressions.GpsMerge,
        ["DATE"     ] = Dates.Decode,
        ["COUNT"    ] = Expressions.Count,
        ["DECODE"   ] = ByteArrays.Decode,
        ["MATCH"    ] = ByteArrays.Match,
    };

    /// <summary>
    /// Only the left operand's type decides. If it is an IEnumerable&lt;byte&gt;, [1F] + [8B]
    /// concatenates into a two-byte sequence, and a right side that cannot convert to
    /// IEnumerable&lt;byte&gt; throws while the tree is built. Otherwise both sides become long and
    /// are added.
    /// </summary>
    internal static Expression AddWithLinq(Expression left, Expression right) =>
        left.Type.IsAssignableTo(typeof(IEnumerable<byte>))
            ? Expression.Call(
                typeof(Enumerable),
                nameof(Enumerable.Concat),
                [typeof(byte)],
                left, Expression.Convert(right, typeof(IEnumerable<byte>)) )
            : Expression.Add(
                Expression.Convert(left, typeof(long)),
                Expression.Convert(right, typeof(long)) );

    internal static Expression Subtract(Expression left, Expression right) =>
        Expression.Subtract(
            Expression.Convert(left, typeof(long)),
            Expression.Convert(right, typeof(long)) );

    internal static Expression Multiply(Expression left, Expression right) =>
        Expression.Multiply(
            Expression.Convert(left, typeof(long)),
            Expression.Convert(right, typeof(long)) );

    /// <summary>
    /// Integer division on long truncates toward zero, so 7 / 2 gives 3. A zero divisor throws only
    /// when the tree runs.
    /// </summary>
    internal static Expression Divide(Expression left, Expression right) =>
        Expression.Divide(
            Expression.Convert(left, typeof(long)),
            Expression.Convert(right, typeof(long)) );
}
