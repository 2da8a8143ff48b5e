/*
 * Internal validation contract; ValidationLogic takes the insideValidation flag by ref, so it can
 * change the caller's variable.
 */
using System.Windows;

namespace INPUT.Interfaces;

internal interface IValidationStrategy
{
    bool Validate();

    void ValidationLogic(ref bool insideValidation);

    string ErrorMessage { get; set; }

    bool PreventAction { get; set; }
}
