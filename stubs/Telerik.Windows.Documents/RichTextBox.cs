// Stand-in for Telerik UI for WPF's RadRichTextBox, its presenters, format providers and flow document
// (Telerik.Windows.Controls.RichTextBox, Telerik.Windows.Documents.*, not served here): only the types and members
// the app uses. Plain text and a minimal RTF (paragraphs of plain runs) are read and written; DOCX and PDF are
// not carried and throw NotSupportedException.
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using Telerik.Windows.Controls;
using Telerik.Windows.Documents;
using Telerik.Windows.Documents.FormatProviders;
using Telerik.Windows.Documents.Layout;
using Telerik.Windows.Documents.Model;
using Telerik.Windows.Documents.Model.Styles;
using Telerik.Windows.Documents.RichTextBoxCommands;
using Telerik.Windows.Documents.UI;

[assembly: System.Windows.Markup.XmlnsDefinition("http://schemas.telerik.com/2008/xaml/presentation", "Telerik.Windows.Controls")]
[assembly: System.Windows.Markup.XmlnsDefinition("http://schemas.telerik.com/2008/xaml/presentation", "Telerik.Windows.Controls.RichTextBoxUI")]
[assembly: System.Windows.Markup.XmlnsDefinition("http://schemas.telerik.com/2008/xaml/presentation", "Telerik.Windows.Documents.UI")]

namespace Telerik.Windows.Documents
{
    public class PreviewEditorKeyEventArgs : EventArgs
    {
        public PreviewEditorKeyEventArgs(KeyEventArgs originalArgs) => OriginalArgs = originalArgs;

        public KeyEventArgs OriginalArgs { get; }
        public Key Key => OriginalArgs.Key;
        public bool SuppressDefaultAction { get; set; }
    }
}

namespace Telerik.Windows.Documents.RichTextBoxCommands
{
    public class CommandExecutingEventArgs : EventArgs
    {
        public CommandExecutingEventArgs(object command, object? parameter)
        {
            Command = command;
            CommandParameter = parameter;
        }

        public object Command { get; }
        public object? CommandParameter { get; }
        public bool Cancel { get; set; }
    }

    public abstract class RichTextBoxCommandBase
    {
        protected RichTextBoxCommandBase(RadRichTextBox editor) => AssociatedRichTextBox = editor;

        public RadRichTextBox AssociatedRichTextBox { get; }

        public void Execute() => Execute(null);

        /// <summary>
        /// Execute does nothing in this stub, so PasteCommand and SaveCommand have no effect.
        /// Telerik's paste command inserts the clipboard content.
        /// </summary>
        public virtual void Execute(object? parameter)
        {
        }
    }

    public class PasteCommand : RichTextBoxCommandBase
    {
        public PasteCommand(RadRichTextBox editor) : base(editor)
        {
        }
    }

    public class SaveCommand : RichTextBoxCommandBase
    {
        public SaveCommand(RadRichTextBox editor) : base(editor)
        {
        }
    }

    public class NewDocumentCommand : RichTextBoxCommandBase
    {
        public NewDocumentCommand(RadRichTextBox editor) : base(editor)
        {
        }

        public override void Execute(object? parameter) => AssociatedRichTextBox.Document = new RadDocument();
    }

    public class ChangeFontSizeCommand
    {
        private readonly RadRichTextBox _Editor;

        public ChangeFontSizeCommand(RadRichTextBox editor) => _Editor = editor;

        public void Execute(object? parameter)
        {
            // Only the control's FontSize changes, and parameters that are not a double are
            // ignored. Telerik's command applies the size to the selection or at the caret.
            if (parameter is double fontSize) _Editor.FontSize = fontSize;
        }
    }
}

namespace Telerik.Windows.Documents.UI
{
    public interface IDocumentEditorPresenterContainer
    {
        StyleDefinition CurrentEditingStyle { get; }
        double VerticalOffset { get; }
        void ScrollToVerticalOffset(double offset);
    }

    public class DocumentPrintLayoutPresenter : Control
    {
        public SizeF PagePresentersMargin { get; set; }
    }

    public class DocumentPagePresenter : Control
    {
    }
}

namespace Telerik.Windows.Controls
{
    public class RadRichTextBox : Control, IDocumentEditorPresenterContainer, IDocumentEditor
    {
        public static readonly DependencyProperty DocumentProperty = DependencyProperty.Register(
            nameof(Document), typeof(RadDocument), typeof(RadRichTextBox),
            new PropertyMetadata(null, (d, e) => ((RadRichTextBox)d).DocumentChanged?.Invoke(d, EventArgs.Empty)));

        public static readonly DependencyProperty IsReadOnlyProperty = DependencyProperty.Register(
            nameof(IsReadOnly), typeof(bool), typeof(RadRichTextBox), new PropertyMetadata(false));

        private double _VerticalOffset;

        public RadRichTextBox()
        {
            Document = new RadDocument();
        }

        public RadDocument Document
        {
            get => (RadDocument)GetValue(DocumentProperty);
            set => SetValue(DocumentProperty, value);
        }

        public bool IsReadOnly
        {
            get => (bool)GetValue(IsReadOnlyProperty);
            set => SetValue(IsReadOnlyProperty, value);
        }

        public StyleDefinition CurrentEditingStyle { get; } = new();

        public ScrollBarVisibility HorizontalScrollBarVisibility { get; set; } = ScrollBarVisibility.Auto;
        public ScrollBarVisibility VerticalScrollBarVisibility { get; set; } = ScrollBarVisibility.Auto;
        public bool IsContextMenuEnabled { get; set; } = true;
        public bool IsFocusable { get; set; } = true;
        public bool IsSelectionEnabled { get; set; } = true;
        public bool IsSelectionMiniToolBarEnabled { get; set; } = true;

        public double VerticalOffset => _VerticalOffset;

        public event EventHandler? DocumentChanged;

        public event EventHandler? DocumentContentChanged;

        public event EventHandler<CommandExecutingEventArgs>? CommandExecuting;

        public event EventHandler<PreviewEditorKeyEventArgs>? PreviewEditorKeyDown;

        /// <summary>
        /// Only the offset is stored, clamped at 0. No view scrolls in this stub, unlike Telerik's
        /// control.
        /// </summary>
        public void ScrollToVerticalOffset(double offset) => _VerticalOffset = Math.Max(0, offset);

        protected virtual Type GetDocumentEditorPresenterTypeForDocument(RadDocument document) => typeof(DocumentPrintLayoutPresenter);

        public void Insert(string text) => Edit(nameof(Insert), text, e => e.Insert(text));

        public void InsertSectionBreak(SectionBreakType sectionBreakType) => Edit(nameof(InsertSectionBreak), sectionBreakType, e => e.InsertSectionBreak(sectionBreakType));

        public void InsertParagraph() => Edit(nameof(InsertParagraph), null, e => e.InsertParagraph());

        public void InsertHyperlink(HyperlinkInfo hyperlinkInfo, string hyperlinkText) => Edit(nameof(InsertHyperlink), hyperlinkInfo, e => e.InsertHyperlink(hyperlinkInfo, hyperlinkText));

        public void Delete(bool deletePrevious) => Edit(nameof(Delete), deletePrevious, e => e.Delete(deletePrevious));

        public void Undo() => Edit(nameof(Undo), null, e => e.Undo());

        public void Redo() => Edit(nameof(Redo), null, e => e.Redo());

        public void UpdateFooter(Section section, HeaderFooterType footerType, Footer footer) => Edit(nameof(UpdateFooter), footer, e => e.UpdateFooter(section, footerType, footer));

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            var args = new PreviewEditorKeyEventArgs(e);
            PreviewEditorKeyDown?.Invoke(this, args);
            e.Handled |= args.SuppressDefaultAction;
            base.OnPreviewKeyDown(e);
        }

        private void Edit(string command, object? parameter, Action<RadDocumentEditor> edit)
        {
            if (IsReadOnly) return;
            // The command is passed as the method name string in this stub. Telerik passes a
            // command object, so checks against its command classes never match here.
            var args = new CommandExecutingEventArgs(command, parameter);
            CommandExecuting?.Invoke(this, args);
            if (args.Cancel) return;
            edit(new RadDocumentEditor(Document));
            DocumentContentChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}

namespace Telerik.Windows.Controls.RichTextBoxUI
{
    public class RadRichTextBoxRibbonUI : Control
    {
        public static readonly DependencyProperty IsBackstageOpenProperty = DependencyProperty.Register(
            nameof(IsBackstageOpen), typeof(bool), typeof(RadRichTextBoxRibbonUI), new PropertyMetadata(false));

        public bool IsBackstageOpen
        {
            get => (bool)GetValue(IsBackstageOpenProperty);
            set => SetValue(IsBackstageOpenProperty, value);
        }
    }
}

namespace Telerik.Windows.Documents.FormatProviders
{
    public interface IDocumentFormatProvider
    {
        string Name { get; }
        IEnumerable<string> SupportedExtensions { get; }
        RadDocument Import(Stream input);
        void Export(RadDocument document, Stream output);
    }

    public abstract class DocumentFormatProviderBase : IDocumentFormatProvider
    {
        public abstract string Name { get; }
        public abstract IEnumerable<string> SupportedExtensions { get; }
        public abstract RadDocument Import(Stream input);
        public abstract void Export(RadDocument document, Stream output);

        public RadDocument Import(byte[] input) => Import(new MemoryStream(input));

        public byte[] Export(RadDocument document)
        {
            using var ms = new MemoryStream();
            Export(document, ms);
            return ms.ToArray();
        }
    }

    public abstract class TextBasedFormatProvider : DocumentFormatProviderBase
    {
        public abstract RadDocument Import(string input);
        public new abstract string Export(RadDocument document);

        public override RadDocument Import(Stream input) => Import(new StreamReader(input).ReadToEnd());

        public override void Export(RadDocument document, Stream output)
        {
            var bytes = Encoding.UTF8.GetBytes(Export(document));
            output.Write(bytes, 0, bytes.Length);
        }
    }

    public static class DocumentFormatProvidersManager
    {
        private static readonly List<IDocumentFormatProvider> _Providers = new();

        public static bool AutomaticallyLoadFormatProviders { get; set; } = true;

        public static IEnumerable<IDocumentFormatProvider> FormatProviders => _Providers;

        public static void RegisterFormatProvider(IDocumentFormatProvider provider)
        {
            if (_Providers.All(p => p.GetType() != provider.GetType())) _Providers.Add(provider);
        }

        public static IDocumentFormatProvider? GetProviderByExtension(string extension)
            => _Providers.FirstOrDefault(p => p.SupportedExtensions.Contains(extension, StringComparer.OrdinalIgnoreCase));
    }

    public enum DataProviderUpdateSourceTrigger
    {
        LostFocus,
        TextChanged,
        Explicit
    }

    /// <summary>Binds a rich text box's document to a serialized value through a format provider.</summary>
    public abstract class DataProviderBase : FrameworkElement
    {
        public RadRichTextBox? RichTextBox { get; set; }
        public DataProviderUpdateSourceTrigger UpdateSourceTrigger { get; set; }
    }

    /// <summary>Shared plain-text view of a document: one line per paragraph.</summary>
    internal static class PlainText
    {
        public static IEnumerable<string> Paragraphs(RadDocument document)
            => document.EnumerateChildrenOfType<Paragraph>().Select(p => string.Concat(p.Inlines.OfType<Span>().Select(s => s.Text)));

        public static RadDocument ToDocument(IEnumerable<string> paragraphs)
        {
            var document = new RadDocument();
            var section = new Section();
            document.Sections.Add(section);
            foreach (var line in paragraphs)
            {
                var p = new Paragraph();
                if (line.Length > 0) p.Inlines.Add(new Span(line));
                section.Blocks.Add(p);
            }

            return document;
        }
    }
}

namespace Telerik.Windows.Documents.FormatProviders.Txt
{
    public class TxtFormatProvider : TextBasedFormatProvider
    {
        public override string Name => "TxtFormatProvider";
        public override IEnumerable<string> SupportedExtensions => new[] { ".txt" };

        public override RadDocument Import(string input) => PlainText.ToDocument(input.Replace("\r\n", "\n").Split('\n'));

        public override string Export(RadDocument document) => string.Join(Environment.NewLine, PlainText.Paragraphs(document)).TrimEnd();
    }
}

namespace Telerik.Windows.Documents.FormatProviders.Rtf
{
    public class RtfFormatProvider : TextBasedFormatProvider
    {
        public override string Name => "RtfFormatProvider";
        public override IEnumerable<string> SupportedExtensions => new[] { ".rtf" };

        public override RadDocument Import(string input) => PlainText.ToDocument(Telerik.Windows.Documents.Common.RtfText.Read(input));

        public override string Export(RadDocument document) => Telerik.Windows.Documents.Common.RtfText.Write(PlainText.Paragraphs(document));
    }
}

namespace Telerik.Windows.Documents.FormatProviders.OpenXml.Docx
{
    public class DocxFormatProvider : DocumentFormatProviderBase
    {
        public override string Name => "DocxFormatProvider";
        public override IEnumerable<string> SupportedExtensions => new[] { ".docx" };

        public override RadDocument Import(Stream input) => throw new NotSupportedException("The Telerik stand-in does not read .docx documents.");

        public override void Export(RadDocument document, Stream output) => throw new NotSupportedException("The Telerik stand-in does not write .docx documents.");
    }

    public class DocxDataProvider : DataProviderBase
    {
        /// <summary>
        /// Setting Docx does not load it into the rich text box in this stub. Telerik's data
        /// provider imports the bound value into the document.
        /// </summary>
        public static readonly DependencyProperty DocxProperty = DependencyProperty.Register(
            "Docx", typeof(byte[]), typeof(DocxDataProvider), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>Writes the rich text box's document back to the bound Docx value.</summary>
        public void UpdateBytes()
        {
            if (RichTextBox != null) SetCurrentValue(DocxProperty, new DocxFormatProvider().Export(RichTextBox.Document));
        }
    }
}

namespace Telerik.Windows.Documents.FormatProviders.Pdf
{
    public enum PdfContentsCompressionMode
    {
        None,
        Deflate,
        Automatic
    }

    public enum PdfImagesCompressionMode
    {
        None,
        Deflate,
        Jpeg,
        Automatic
    }

    public class PdfExportSettings
    {
        public PdfContentsCompressionMode ContentsCompressionMode { get; set; } = PdfContentsCompressionMode.Automatic;
        public PdfImagesCompressionMode ImagesCompressionMode { get; set; } = PdfImagesCompressionMode.Automatic;
        public bool DrawPageBodyBackground { get; set; } = true;
    }

    public class PdfFormatProvider : DocumentFormatProviderBase
    {
        public PdfExportSettings ExportSettings { get; set; } = new();
        public override string Name => "PdfFormatProvider";
        public override IEnumerable<string> SupportedExtensions => new[] { ".pdf" };

        public override RadDocument Import(Stream input) => throw new NotSupportedException("PDF import is not supported.");

        public override void Export(RadDocument document, Stream output) => throw new NotSupportedException("The Telerik stand-in does not render documents to PDF.");
    }
}

namespace Telerik.Windows.Documents.Common
{
    /// <summary>Minimal RTF: paragraphs of plain text (\par), with \\, \{, \} and \'hh / \uN escapes.</summary>
    internal static class RtfText
    {
        public static string Write(IEnumerable<string> paragraphs)
        {
            var sb = new StringBuilder(@"{\rtf1\ansi\deff0 ");
            var first = true;
            foreach (var p in paragraphs)
            {
                if (!first) sb.Append(@"\par ");
                first = false;
                foreach (var c in p)
                {
                    if (c is '\\' or '{' or '}') sb.Append('\\').Append(c);
                    else if (c > 127) sb.Append(@"\u").Append((short)c).Append('?');
                    else sb.Append(c);
                }
            }

            return sb.Append('}').ToString();
        }

        public static List<string> Read(string rtf)
        {
            var paragraphs = new List<string>();
            var current = new StringBuilder();
            var depth = 0;
            var skipDepth = int.MaxValue;
            for (var i = 0; i < rtf.Length; i++)
            {
                var c = rtf[i];
                if (c == '{') { depth++; continue; }
                if (c == '}') { if (depth-- <= skipDepth) skipDepth = int.MaxValue; continue; }
                if (c is '\r' or '\n') continue;
                if (c != '\\')
                {
                    if (depth < skipDepth) current.Append(c);
                    continue;
                }

                if (i + 1 >= rtf.Length) break;
                var n = rtf[i + 1];
                if (n is '\\' or '{' or '}') { if (depth < skipDepth) current.Append(n); i++; continue; }
                if (n == '\'' && i + 3 < rtf.Length)
                {
                    if (depth < skipDepth) current.Append((char)Convert.ToByte(rtf.Substring(i + 2, 2), 16));
                    i += 3;
                    continue;
                }

                if (n == '*') { skipDepth = depth; i++; continue; }
                var j = i + 1;
                while (j < rtf.Length && char.IsLetter(rtf[j])) j++;
                var word = rtf[(i + 1)..j];
                var k = j;
                if (k < rtf.Length && (rtf[k] == '-' || char.IsDigit(rtf[k]))) { k++; while (k < rtf.Length && char.IsDigit(rtf[k])) k++; }
                var arg = rtf[j..k];
                if (k < rtf.Length && rtf[k] == ' ') k++;
                i = k - 1;
                if (depth < skipDepth)
                {
                    switch (word)
                    {
                        case "par":
                            paragraphs.Add(current.ToString());
                            current.Clear();
                            break;
                        case "tab":
                            current.Append('\t');
                            break;
                        case "u" when short.TryParse(arg, out var code):
                            current.Append((char)code);
                            if (i + 1 < rtf.Length && rtf[i + 1] == '?') i++;
                            break;
                        case "fonttbl" or "colortbl" or "stylesheet" or "info" or "pict":
                            skipDepth = depth;
                            break;
                    }
                }
            }

            paragraphs.Add(current.ToString());
            return paragraphs;
        }
    }
}

namespace Telerik.Windows.Documents.Base
{
    public class ClipboardHandler
    {
        public string ClipboardDataFormat { get; set; } = DataFormats.Text;
        public IDocumentFormatProvider? DocumentFormatProvider { get; set; }
    }

    /// <summary>Reads the system clipboard through the registered handlers (text-based providers only).</summary>
    public static class ClipboardEx
    {
        public static List<ClipboardHandler> ClipboardHandlers { get; } = new();

        public static DocumentFragment? GetDocument()
        {
            foreach (var handler in ClipboardHandlers)
            {
                if (handler.DocumentFormatProvider is TextBasedFormatProvider provider
                    && Clipboard.ContainsData(handler.ClipboardDataFormat)
                    && Clipboard.GetData(handler.ClipboardDataFormat) is string text)
                {
                    return new DocumentFragment(provider.Import(text));
                }
            }

            return null;
        }
    }
}
