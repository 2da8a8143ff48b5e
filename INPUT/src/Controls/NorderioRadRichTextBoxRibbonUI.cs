/*
 * A Telerik rich text box ribbon that collapses its ribbon group area to zero height after the
 * template is applied.
 */
using System.Windows;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.RichTextBoxUI;

namespace INPUT.Controls;

public class NorderioRadRichTextBoxRibbonUI : RadRichTextBoxRibbonUI
{
    public override void OnApplyTemplate()
    {
        base.OnApplyTemplate();

        // If the template lacks this part, nothing changes.
        if (GetTemplateChild("PART_RibbonGroupAreaContainer") is FrameworkElement part)
        {
            part.MinHeight = 0;
            part.Height = 0;
        }
    }
}
