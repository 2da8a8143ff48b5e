/*
 * WPF validation rule for a filename field that accepts only letters, decimal digits, dots,
 * underscores, hyphens and spaces, and otherwise returns a localized error.
 */
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows.Controls;

namespace INPUT.Utilities;

/// <summary>
/// XAML validation rule for a filename field.
/// </summary>
public class FileNameValidation : ValidationRule
{
    public override ValidationResult Validate(object value, CultureInfo cultureInfo)
    {
        string pattern = @"^[\p{L}\p{Nd}._\- ]{1,255}(\.[\p{L}\p{Nd}\-]+)?$";

        // A null value is tested as an empty string, which fails the pattern's one-character
        // minimum; for example, "a/b" fails because '/' is outside the allowed class.
        if (Regex.IsMatch(value?.ToString() ?? string.Empty, pattern))
        {
            return ValidationResult.ValidResult;
        }

        return new ValidationResult(false, Properties.Resources.FileNameText_FileNameError_Text);
    }
}
