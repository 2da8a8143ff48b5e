/*
 * Turns a report template file into a preview element for WPF bindings. Convert returns an empty
 * Border at once and Load fills it asynchronously. It uses a stored bitmap preview from
 * TemplateManager when one exists. Otherwise it shows a read-only rich text view of the first
 * section of the template's Word data. A hint text block appears instead when the file is missing,
 * holds no data, or loading throws.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Imaging;

using Telerik.Windows.Controls;
using Telerik.Windows.Documents.FormatProviders.OpenXml.Docx;
using Telerik.Windows.Documents.Model;

using INPUT.Converters;
using INPUT.ViewModels.NarrativeReport;
using INPUT.ViewModels.Nodes;

namespace INPUT.Views.NarrativeReport;

[ValueConversion(typeof(FileInfo), typeof(FrameworkElement))]
public class TemplatePreviewConverter : MarkupValueConverter
{
    /// <summary>
    /// This is a property, so each access parses a new TextBlock. That matters because an element
    /// can have only one parent, so a single instance could not be shared between borders.
    /// </summary>
    static UIElement Fallback
        => (UIElement)XamlReader.Parse(@"<TextBlock
                TextWrapping=""Wrap""
                Padding=""40, 20""
                Opacity="".4""
                HorizontalAlignment=""Center""
                VerticalAlignment=""Center""
                Text=""Custom report templates allow you to generate a report using the Word document (.docx) of your choosing. "" />");

    public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        if (value is not FileInfo file || !file.Exists)
            return Fallback;

        // The border is returned before loading finishes, and Load sets its Child later.
        Border border = new();
        Load(border, file);
        return border;
    }

    /// <summary>
    /// As async void, Load lets Convert return without waiting; exceptions are caught inside
    /// because no caller could observe them.
    /// </summary>
    async static void Load(Border parent, FileInfo file)
    {
        try
        {
            // Capturing the context keeps the continuation on the UI thread, which setting
            // parent.Child requires.
            BitmapImage preview = await TemplateManager.GetPreview(file).ConfigureAwait(true);
            if (preview is not null)
            {
                parent.Child = new Image { Source = preview };
                return;
            }

            RadDocument document = await ReadDocument(file).ConfigureAwait(true);
            parent.Child = document is not null && !document.IsEmpty
                ? new RadRichTextBox
                {
                    Document = document,
                    IsReadOnly = true,
                    IsFocusable = false,
                    IsSelectionEnabled = false,
                    IsContextMenuEnabled = false,
                    IsSelectionMiniToolBarEnabled = false,
                    HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled,
                    VerticalScrollBarVisibility = ScrollBarVisibility.Disabled,
                    Padding = new Thickness(),
                    BorderThickness = new Thickness(),
                    Clip = new RectangleGeometry(new Rect(20, 20, 10000, 10000)),
                    Margin = new Thickness(-20),
                }
                : Fallback;
        }
        catch (Exception)
        {
            parent.Child = Fallback;
        }
    }

    async static Task<RadDocument> ReadDocument(FileInfo file)
    {
        NarrativeReportNode node = await TemplateManager.ReadTemplate(file).ConfigureAwait(false);
        // A null node, null data or zero bytes all give null, which Load turns into the fallback.
        if (node?.DocxData is not { Count: > 0 } bytes)
            return null;

        // An existing array is passed as is instead of being copied.
        RadDocument document = new DocxFormatProvider().Import(bytes is byte[] arr
            ? arr
            : bytes.ToArray());

        // ToList snapshots the extra sections so removing them doesn't change the sequence being
        // enumerated, leaving only the first section.
        document.Sections.Skip(1).ToList().ForEach(s => document.Sections.Remove(s));
        return document;
    }
}
