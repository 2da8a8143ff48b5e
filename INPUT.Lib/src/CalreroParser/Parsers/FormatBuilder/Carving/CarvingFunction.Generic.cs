/*
 * Turns a rule's text into an expression tree over the FormatBuilderRule stream and frame
 * parameters, then compiles it into a delegate returning T. Expression parses the rule on first
 * read by tokenizing it and running Parser, then converts the result to T. When Property is set,
 * the result is assigned to that frame property. Invoke wraps Expression in a lambda and compiles
 * it once. Both the expression and the delegate are cached and never rebuilt.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace INPUT.Lib.CalreroParser.Parsers.FormatBuilder.Carving;

#pragma warning disable IDE1006 // Naming Styles
public class CarvingFunction<T>
#pragma warning restore IDE1006 // Naming Styles
{
    public FormatBuilderRule FormatRule { get; }
    public string RuleText { get; }
    public string Property { get; }

    public CarvingFunction(FormatBuilderRule formatRule, string property, string ruleText)
    {
        FormatRule = formatRule ?? throw new ArgumentNullException(nameof(formatRule));
        // A null rule is stored as empty, which Parse then maps to default(T).
        RuleText = ruleText ?? string.Empty;
        Property = property ?? throw new ArgumentNullException(nameof(property));
    }

    private Expression? _expression;
    public Expression Expression
    {
        get
        {
            if (_expression is not null)
            {
                return _expression;
            }

            Expression parsed = Parse();
            Expression expression = Expression.Convert(parsed, typeof(T));
            if (!string.IsNullOrWhiteSpace(Property))
            {
                MemberExpression member = Expression.Property(FormatBuilderRule.Frame, Property);
                expression = Expression.Assign(member, expression);
                Type type = member.Type;

                // For reference or Nullable properties the assignment is wrapped in a coalesce, so
                // an existing non-null value is returned and the rule is not evaluated.
                if (!type.IsValueType || type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Nullable<>))
                {
                    expression = Expression.Coalesce(member, expression);
                }
            }
            // When T is object and the rule produced a value type, the boxed result is unboxed
            // back to that value type.
            if (parsed.Type.IsValueType && expression.Type == typeof(object))
            {
                expression = Expression.Unbox(expression, parsed.Type);
            }
            return _expression = expression;
        }
    }
    private Func<System.IO.Stream, CalreroParsedFrame, T>? _invoke;
    public Func<System.IO.Stream, CalreroParsedFrame, T> Invoke
    {
        get
        {
            return
                _invoke
                ??= Expression
                    .Lambda<Func<System.IO.Stream, CalreroParsedFrame, T>>(
                        Expression.Convert(Expression, typeof(T)),
                        FormatBuilderRule.Stream,
                        FormatBuilderRule.Frame
                    )
                    .Compile();
        }
    }

    /// <summary>
    /// The empty Property means the result is only returned, never assigned to the frame.
    /// </summary>
    public CarvingFunction(string ruleText)
        : this(new FormatBuilderRule(), string.Empty, ruleText) { }

    protected virtual Expression Parse()
    {
        return Parse(RuleText);
    }

    protected Expression Parse(string ruleText)
    {
        if (string.IsNullOrWhiteSpace(ruleText))
        {
            return Expression.Default(typeof(T));
        }

        // Tokens are collected into a list before Parser reads them.
        IReadOnlyList<Token> tokens = [.. new FormatTokenizer(ruleText)];
        Parser parser = new(FormatRule, tokens);
        return parser.Parse();
    }
}
