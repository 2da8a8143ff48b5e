/*
 * Hosts a rich text editor for a signature and keeps its content to one page. The constructor sets
 * the editor's default page size to A5, so the page check measures against that size. Every
 * content change calls ValidateSignatureIsSinglePage. That method lays the document out and reads
 * the page number of its last section. If the content spills past one page, it shows a localized
 * message and undoes the edit. RtfContent is a string dependency property that binds two-way by
 * default.
 */
using System.Windows;
using System.Windows.Controls;

using INPUT.Interfaces;
using INPUT.Lib;
using INPUT.Properties;
using Telerik.Windows.Controls;
using Telerik.Windows.Documents.FormatProviders;
using Telerik.Windows.Documents.FormatProviders.Rtf;
using Telerik.Windows.Documents.Model;
using Telerik.Windows.Documents.Layout;

namespace INPUT.Controls;

public partial class SignatureControl : UserControl
{
    public static readonly DependencyProperty RtfContentProperty =
        DependencyProperty.Register(
            nameof(RtfContent),
            typeof(string),
            typeof(SignatureControl),
            new FrameworkPropertyMetadata { BindsTwoWayByDefault = true });

    static SignatureControl()
    {
        // A static constructor runs once for the type, before the first instance, so the RTF
        // provider is registered a single time and not once per control.
        DocumentFormatProvidersManager.RegisterFormatProvider(new RtfFormatProvider());
    }

    public SignatureControl()
    {
        InitializeComponent();

        editor.Document.SectionDefaultPageSize = PaperTypeConverter.ToSize(PaperTypes.A5);
    }

    public string? RtfContent
    {
        get => (string?)GetValue(RtfContentProperty);
        set => SetValue(RtfContentProperty, value);
    }

    private void editor_DocumentContentChanged(object sender, EventArgs e)
    {
        if (sender is RadRichTextBox richTextBox)
        {
            richTextBox.ValidateSignatureIsSinglePage();
        }
    }
}

public static class SignatureValidator
{
    public static void ValidateSignatureIsSinglePage(this RadRichTextBox radRichTextBox, IDialogService? dialogService = null, ILocalizer? stringLocalizer = null)
    {
        // Services come from the locator only when the caller passes none, so callers can supply
        // their own instances.
        dialogService ??= Locator.GetRequiredService<IDialogService>();
        stringLocalizer ??= Locator.GetRequiredService<ILocalizer>();

        if (GetPageCount(radRichTextBox) > 1)
        {
            dialogService.ShowMessageAsync(stringLocalizer.GetString(LocalizationKey.Signature_SinglePage_Title), stringLocalizer.GetString(LocalizationKey.Signature_SinglePage_Message));
            // The message call is not awaited, so Undo runs at once and reverts the edit that made
            // a second page.
            radRichTextBox.Undo();
        }
    }

    public static int GetPageCount(RadRichTextBox radRichTextBox)
    {
        radRichTextBox.Document.MeasureAndArrangeInDefaultSize();
        // The last child layout box is cast to SectionLayoutBox and its page number is returned.
        // For example, text flowing onto a second page gives 2, which makes the validator undo.
        return ((SectionLayoutBox)radRichTextBox.Document.DocumentLayoutBox.ChildLayoutBoxes.Last).PageNumber;
    }
}
