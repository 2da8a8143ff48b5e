using System.ComponentModel.DataAnnotations;
using System.Diagnostics.CodeAnalysis;

namespace INPUT.ViewModels.Dialogs;

public partial class OrderNumberValidatorAttribute : ValidationAttribute
{
    /// <summary>
    /// Delegates the ValidationAttribute override to IsValidImpl, which receives the value and
    /// context unchanged.
    /// </summary>
    protected override ValidationResult? IsValid(
        object? value,
        ValidationContext validationContext)
    {
        return IsValidImpl(value, validationContext);
    }
}
