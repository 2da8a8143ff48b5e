using Telerik.Windows.Controls.RichTextBoxUI;

namespace INPUT.Controls;

/// <summary>
/// The rich text editor's ribbon as the app shows it.
/// </summary>
public class NorderioRadRichTextBoxRibbonUI : RadRichTextBoxRibbonUI
{
}
