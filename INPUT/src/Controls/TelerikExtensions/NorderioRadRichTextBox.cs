/*
 * Exposes a RadRichTextBox through IRadRichTextBox with explicit pass-through members, and makes
 * every document render with UnalignedPresenter.
 */
using Telerik.Windows.Controls;
using System.Windows;
using Telerik.Windows.Documents.Model;
using Telerik.Windows.Documents.UI;

namespace INPUT.Controls.TelerikExtensions;

public class NorderioRadRichTextBox : RadRichTextBox, IRadRichTextBox
{
    #region Overrides of DocumentEditorPresenterContainer

    /// <summary>
    /// Ignores the document and always picks UnalignedPresenter, so every document uses the
    /// print-layout presenter defined below.
    /// </summary>
    protected override Type GetDocumentEditorPresenterTypeForDocument(RadDocument document)
    {
        return typeof(UnalignedPresenter);
    }

    #endregion

    System.Windows.Threading.Dispatcher IRadRichTextBox.Dispatcher => this.Dispatcher;

    event EventHandler IRadRichTextBox.DocumentContentChanged
    {
        add => base.DocumentContentChanged += value;
        remove => base.DocumentContentChanged -= value;
    }
    event RoutedEventHandler IRadRichTextBox.Loaded
    {
        add => base.Loaded += value;
        remove => this.Loaded -= value;
    }


    void IRadRichTextBox.UpdateFooter(Section section, HeaderFooterType footerType, Footer footer)
    {
        this.UpdateFooter(section, footerType, footer);
    }

    void IRadRichTextBox.Focus()
    {
        this.Focus();
    }
}

/// <summary>
/// A print-layout presenter that looks up its style under its own type key and drops any local
/// horizontal alignment, so alignment comes from the style or the default instead.
/// </summary>
public class UnalignedPresenter : DocumentPrintLayoutPresenter
{
    public UnalignedPresenter()
    {
        this.DefaultStyleKey = typeof(UnalignedPresenter);
        this.ClearValue(HorizontalAlignmentProperty);
    }
}
