using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Controls;

namespace INPUT.Utilities;

/// <summary>
/// XAML validation rule for file extensions. Values matching the
/// invalid file-name character pattern are rejected.
/// </summary>
public class ExtensionValidation : ValidationRule
{
    public override ValidationResult Validate(object value, CultureInfo cultureInfo)
    {
        var pattern = "[" + Regex.Escape(new string(Path.GetInvalidFileNameChars())) + "]";
        // Null input never matches, so it is returned as valid.
        var text = value?.ToString();
        var matches = text != null && Regex.IsMatch(text, pattern);

        // A match means the value is rejected. Anything that does not match is accepted.
        return matches
            ? new ValidationResult(false, Properties.Resources.IgnoreExtensionText_ExtensionError_Text)
            : ValidationResult.ValidResult;
    }
}
