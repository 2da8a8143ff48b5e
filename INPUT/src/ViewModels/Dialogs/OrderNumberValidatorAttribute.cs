/*
 * Validation attribute that accepts an order number only when it is a string with at least one
 * non-whitespace character. Null values and non-string values fail.
 */
using System.ComponentModel.DataAnnotations;
using System.Diagnostics.CodeAnalysis;

namespace INPUT.ViewModels.Dialogs;

public partial class OrderNumberValidatorAttribute : ValidationAttribute
{
    protected override ValidationResult? IsValid(
        object? value,
        ValidationContext validationContext)
    {
        return IsValidImpl(value, validationContext);
    }

    /// <summary>
    /// A blank order number is invalid; the context is null when called through IsValid(object).
    /// </summary>
    private ValidationResult? IsValidImpl(object? value, ValidationContext? validationContext)
    {
        if (value is string orderNumber && !string.IsNullOrWhiteSpace(orderNumber))
        {
            return ValidationResult.Success;
        }

        // With a context, the error uses the formatted message with the display name and is tied
        // to the member. Without a context, the raw ErrorMessage is used.
        return validationContext is null
            ? new ValidationResult(ErrorMessage)
            : new ValidationResult(FormatErrorMessage(validationContext.DisplayName), [validationContext.MemberName!]);
    }
}
