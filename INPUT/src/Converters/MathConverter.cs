/*
 * Evaluates an arithmetic expression passed as the converter parameter, with the bound value put
 * in, and returns a double or a pixel GridLength. Convert first copies every number in the text,
 * in order, into a list. EvaluateMathString then walks the text with GetNextToken and folds each
 * operator's right operand into the running slot of that list. The text and the list are both
 * passed by ref, so nested parentheses consume the same shared state.
 */
using System.Globalization;
using System.Windows;
using System.Windows.Controls;

namespace INPUT.Converters;

public class MathConverter : MarkupValueConverter
{
    private static readonly char[] _AllOperators = ['+', '-', '*', '/', '%', '(', ')'];
    private static readonly List<string> _Grouping;
    private static readonly List<string> _Operators;

    /// <summary>
    /// The parameter is the equation; "@VALUE" (or "x") in it stands for the bound value.
    /// </summary>
    public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        // Spaces are dropped and each "@VALUE" or "x" becomes the value in invariant form, so
        // "(@VALUE+2)*3" with 4 gives "(4+2)*3" and the list [4, 2, 3].
        var mathEquation = (parameter as string ?? "@VALUE").Replace(" ", "", StringComparison.Ordinal)
            .Replace("@VALUE", System.Convert.ToString(System.Convert.ToDouble(value, culture), CultureInfo.InvariantCulture), StringComparison.Ordinal)
            .Replace("x", System.Convert.ToString(System.Convert.ToDouble(value, culture), CultureInfo.InvariantCulture), StringComparison.Ordinal);

        var numbers = new List<double>();
        foreach (var token in mathEquation.Split(_AllOperators, StringSplitOptions.RemoveEmptyEntries))
        {
            numbers.Add(double.Parse(token, CultureInfo.InvariantCulture));
        }

        EvaluateMathString(ref mathEquation, ref numbers, 0);

        // The result is the one slot left at index 0.
        return targetType == typeof(GridLength) ? new GridLength(numbers[0]) : numbers[0];
    }

    static MathConverter()
    {
        _Grouping = ["(", ")"];
        _Operators = ["+", "-", "*", "/", "%"];
    }

    /// <summary>
    /// index is the list slot holding this level's running result. A bare number token is consumed
    /// without action, because its value is already in the list.
    /// </summary>
    private static void EvaluateMathString(ref string mathEquation, ref List<double> numbers, int index)
    {
        int part1index = index;
        string token = GetNextToken(mathEquation);
        while (!string.IsNullOrEmpty(token))
        {
            string remainingMathEquation = mathEquation.Remove(0, token.Length);
            mathEquation = remainingMathEquation;
            if (_Grouping.Contains(token))
            {
                if (token == "(")
                {
                    // The group leaves its result in slot index, and returns after consuming its
                    // ")".
                    EvaluateMathString(ref mathEquation, ref numbers, index);
                }
                else if (token == ")")
                {
                    return;
                }
            }

            // There is no operator precedence: "2+3*4" gives 20, not 14, because "+" is folded
            // first.
            if (_Operators.Contains(token))
            {
                // The right operand is only peeked here. It stays in the text and is skipped as a
                // number token on the next pass.
                string part2 = GetNextToken(mathEquation);
                if (part2 == "(")
                {
                    mathEquation = mathEquation.Remove(0, part2.Length);
                    // A parenthesised operand is evaluated into slot index + 1 first, so "2*(3+4)"
                    // gives 14.
                    EvaluateMathString(ref mathEquation, ref numbers, index + 1);
                }

                // Keeps the text and the list in step: a slot after index must exist, and a
                // literal operand must equal it. A leading minus, such as a negative bound value
                // produces, fails here.
                if (numbers.Count <= index + 1 || (part2 != "(" && Math.Abs(double.Parse(part2, CultureInfo.InvariantCulture) - numbers[index + 1]) >= double.Epsilon))
                {
                    throw new FormatException("MathConverter invalid math string");
                }

                switch (token)
                {
                    case "+":
                        numbers[part1index] += numbers[index + 1];
                        break;

                    case "-":
                        numbers[part1index] -= numbers[index + 1];
                        break;

                    case "*":
                        numbers[part1index] *= numbers[index + 1];
                        break;

                    case "/":
                        numbers[part1index] /= numbers[index + 1];
                        break;

                    case "%":
                        numbers[part1index] %= numbers[index + 1];
                        break;
                }

                numbers.RemoveAt(index + 1);
            }

            token = GetNextToken(mathEquation);
        }
    }

    /// <summary>
    /// Returns a run of characters that are not operators, a single operator or parenthesis, or
    /// empty at the end of the text.
    /// </summary>
    private static string GetNextToken(string mathEquation)
    {
        if (string.IsNullOrEmpty(mathEquation))
        {
            return string.Empty;
        }

        string parsedToken = "";
        for (int i = 0; i < mathEquation.Length; i++)
        {
            char currChar = mathEquation[i];
            if (_AllOperators.Contains(currChar))
            {
                if (!string.IsNullOrEmpty(parsedToken))
                {
                    return parsedToken;
                }

                return currChar.ToString(CultureInfo.InvariantCulture);
            }

            parsedToken += currChar;
        }

        return parsedToken;
    }
}
