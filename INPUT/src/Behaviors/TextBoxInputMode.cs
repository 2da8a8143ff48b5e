/*
 * Input modes a text box behavior can take: None, DecimalInput or DigitInput.
 */
namespace INPUT.Behaviors;

public enum TextBoxInputMode
{
    None,
    DecimalInput,
    DigitInput
}
