// Stand-in for Telerik's flow document library (Telerik.Windows.Documents.Flow, not served here): only the types
// and members the app uses. A flow document is a list of sections of paragraphs of runs; RTF and plain text use the
// same minimal codec as the rich text box stand-in.
using Telerik.Windows.Documents.Common;

namespace Telerik.Windows.Documents.Flow.Model
{
    public abstract class DocumentElementBase
    {
        public virtual IEnumerable<DocumentElementBase> Children => Array.Empty<DocumentElementBase>();

        public IEnumerable<T> EnumerateChildrenOfType<T>() where T : DocumentElementBase
        {
            foreach (var child in Children)
            {
                if (child is T t) yield return t;
                foreach (var d in child.EnumerateChildrenOfType<T>()) yield return d;
            }
        }
    }

    public abstract class BlockBase : DocumentElementBase
    {
    }

    public abstract class InlineBase : DocumentElementBase
    {
    }

    public class Run : InlineBase
    {
        public string Text { get; set; } = string.Empty;
    }

    public class Paragraph : BlockBase
    {
        public List<InlineBase> Inlines { get; } = new();

        public override IEnumerable<DocumentElementBase> Children => Inlines;
    }

    public class Section : DocumentElementBase
    {
        public List<BlockBase> Blocks { get; } = new();

        public override IEnumerable<DocumentElementBase> Children => Blocks;
    }

    public class RadFlowDocument : DocumentElementBase
    {
        public List<Section> Sections { get; } = new();

        public override IEnumerable<DocumentElementBase> Children => Sections;

        internal IEnumerable<string> ParagraphTexts => EnumerateChildrenOfType<Paragraph>().Select(p => string.Concat(p.Inlines.OfType<Run>().Select(r => r.Text)));

        internal static RadFlowDocument FromParagraphs(IEnumerable<string> paragraphs)
        {
            var document = new RadFlowDocument();
            var section = new Section();
            document.Sections.Add(section);
            foreach (var text in paragraphs)
            {
                var p = new Paragraph();
                if (text.Length > 0) p.Inlines.Add(new Run { Text = text });
                section.Blocks.Add(p);
            }

            return document;
        }
    }
}

namespace Telerik.Windows.Documents.Flow.Model.Shapes
{
    public class ImageInline : Telerik.Windows.Documents.Flow.Model.InlineBase
    {
    }
}

namespace Telerik.Windows.Documents.Flow.Model.Editing
{
    using Telerik.Windows.Documents.Flow.Model;

    public class RadFlowDocumentEditor
    {
        public RadFlowDocumentEditor(RadFlowDocument document) => Document = document;

        public RadFlowDocument Document { get; }

        /// <summary>Inserts text at the end of the document; line breaks start new paragraphs.</summary>
        public Run InsertText(string text)
        {
            if (Document.Sections.Count == 0) Document.Sections.Add(new Section());
            var section = Document.Sections[^1];
            Run? last = null;
            var lines = text.Replace("\r\n", "\n").Split('\n');
            for (var i = 0; i < lines.Length; i++)
            {
                if (i > 0 || section.Blocks.LastOrDefault() is not Paragraph) section.Blocks.Add(new Paragraph());
                last = new Run { Text = lines[i] };
                ((Paragraph)section.Blocks[^1]).Inlines.Add(last);
            }

            return last!;
        }
    }
}

namespace Telerik.Windows.Documents.Flow.FormatProviders.Rtf
{
    using Telerik.Windows.Documents.Flow.Model;

    public class RtfFormatProvider
    {
        public RadFlowDocument Import(string input) => RadFlowDocument.FromParagraphs(RtfText.Read(input));

        public string Export(RadFlowDocument document) => RtfText.Write(document.ParagraphTexts);
    }
}

namespace Telerik.Windows.Documents.Flow.FormatProviders.Txt
{
    using Telerik.Windows.Documents.Flow.Model;

    public class TxtFormatProvider
    {
        public RadFlowDocument Import(string input) => RadFlowDocument.FromParagraphs(input.Replace("\r\n", "\n").Split('\n'));

        public string Export(RadFlowDocument document) => string.Join(Environment.NewLine, document.ParagraphTexts).TrimEnd();
    }
}
