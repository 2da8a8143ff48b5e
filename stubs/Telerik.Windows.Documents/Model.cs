// Stand-in for Telerik UI for WPF's rich text document model (Telerik.Windows.Documents, not served here): only
// the types and members the app uses. A document is a tree of sections, blocks and inlines; the stand-in has no
// layout engine, so layout boxes carry empty bounds.
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Media;
using Telerik.Windows.Documents.Layout;

namespace Telerik.Windows.Documents.Layout
{
    using Telerik.Windows.Documents.Model;

    public class LayoutBox
    {
        public LayoutBox(Model.DocumentElement? associatedElement) => AssociatedDocumentElement = associatedElement;

        public Model.DocumentElement? AssociatedDocumentElement { get; }
        public RectangleF BoundingRectangle { get; set; }
        public LayoutBoxCollection ChildLayoutBoxes { get; } = new();
    }

    public class LayoutBoxCollection : Collection<LayoutBox>
    {
        public LayoutBox? First => Count > 0 ? this[0] : null;
        public LayoutBox? Last => Count > 0 ? this[^1] : null;
    }

    public class DocumentLayoutBox : LayoutBox
    {
        public DocumentLayoutBox(Model.RadDocument document) : base(document)
        {
        }
    }

    public class SectionLayoutBox : LayoutBox
    {
        public SectionLayoutBox(Model.Section section, int pageNumber) : base(section) => PageNumber = pageNumber;

        public int PageNumber { get; }
    }

    public class DocumentLayout
    {
        /// <summary>The rectangle from the element's first layout box to its last.</summary>
        public RectangleF? GetLayoutRectangle(Model.DocumentElement? element)
        {
            if (element is null) return null;
            var first = element.FirstLayoutBox.BoundingRectangle;
            var last = element.LastLayoutBox.BoundingRectangle;
            return new RectangleF(first.X, first.Y, Math.Max(first.Right, last.Right) - first.X, last.Bottom - first.Y);
        }
    }

    public class FormattingSymbolLayoutBox : LayoutBox
    {
        public FormattingSymbolLayoutBox(Model.DocumentElement element, bool isParagraphEnd) : base(element) => IsParagraphEnd = isParagraphEnd;

        public bool IsParagraphEnd { get; }
    }

    public class ParagraphLayoutBox : LayoutBox
    {
        public ParagraphLayoutBox(Model.Paragraph paragraph) : base(paragraph) => AssociatedParagraph = paragraph;

        public Model.Paragraph AssociatedParagraph { get; }
    }

    public class FontFamilyInfo : FontFamily
    {
        public FontFamilyInfo(FontFamily fontFamily, string? displayName = null) : base(fontFamily.Source) =>
            DisplayName = displayName ?? fontFamily.Source;

        public string DisplayName { get; }
    }

    public class FontFamiliesProvider
    {
        public IEnumerable<FontFamilyInfo> RegisteredFonts =>
            Fonts.SystemFontFamilies.OrderBy(f => f.Source).Select(f => new FontFamilyInfo(f));
    }
}

namespace Telerik.Windows.Documents.Model
{
    public struct SizeF
    {
        public SizeF(float width, float height)
        {
            Width = width;
            Height = height;
        }

        public float Width { get; set; }
        public float Height { get; set; }
    }

    public struct PointF
    {
        public PointF(float x, float y)
        {
            X = x;
            Y = y;
        }

        public float X { get; set; }
        public float Y { get; set; }

        public System.Windows.Point ToPoint() => new(X, Y);
    }

    public struct RectangleF
    {
        public RectangleF(float x, float y, float width, float height)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }

        public static explicit operator RectangleF(Rect rect) => new((float)rect.X, (float)rect.Y, (float)rect.Width, (float)rect.Height);

        public float X { get; set; }
        public float Y { get; set; }
        public float Width { get; set; }
        public float Height { get; set; }
        public float Left => X;
        public float Top => Y;
        public float Right => X + Width;
        public float Bottom => Y + Height;
        public PointF Location => new(X, Y);
    }

    public abstract class DocumentElement
    {
        private readonly List<LayoutBox> _LayoutBoxes = new();

        public DocumentElement? Parent { get; internal set; }

        public string? Tag { get; set; }

        internal object? FieldData { get; set; }

        public virtual IEnumerable<DocumentElement> Children => Array.Empty<DocumentElement>();

        public DocumentElement? PreviousSibling => Parent?.Children.TakeWhile(c => c != this).LastOrDefault();

        public DocumentElement? NextSibling => Parent?.Children.SkipWhile(c => c != this).Skip(1).FirstOrDefault();

        public RadDocument? Document => this as RadDocument ?? Parent?.Document;

        /// <summary>This element's descendants of type T, in document order.</summary>
        public IEnumerable<T> EnumerateChildrenOfType<T>() where T : DocumentElement
        {
            foreach (var child in Children)
            {
                if (child is T t) yield return t;
                foreach (var d in child.EnumerateChildrenOfType<T>()) yield return d;
            }
        }

        /// <summary>The layout boxes of the element; the stand-in keeps one box with empty bounds.</summary>
        public IEnumerable<LayoutBox> GetAssociatedLayoutBoxes()
        {
            if (_LayoutBoxes.Count == 0) _LayoutBoxes.Add(CreateLayoutBox());
            return _LayoutBoxes;
        }

        public LayoutBox FirstLayoutBox => GetAssociatedLayoutBoxes().First();

        public LayoutBox LastLayoutBox => GetAssociatedLayoutBoxes().Last();

        protected virtual LayoutBox CreateLayoutBox() => new(this);
    }

    public class DocumentElementCollection<T> : Collection<T> where T : DocumentElement
    {
        private readonly DocumentElement _Owner;

        public DocumentElementCollection(DocumentElement owner) => _Owner = owner;

        public T? First => Count > 0 ? this[0] : null;
        public T? Last => Count > 0 ? this[^1] : null;

        protected override void InsertItem(int index, T item)
        {
            item.Parent = _Owner;
            base.InsertItem(index, item);
        }

        protected override void SetItem(int index, T item)
        {
            item.Parent = _Owner;
            base.SetItem(index, item);
        }
    }

    public abstract class Block : DocumentElement
    {
    }

    public abstract class Inline : DocumentElement
    {
    }

    public class Span : Inline
    {
        public Span()
        {
        }

        public Span(string text) => Text = text;

        public string Text { get; set; } = string.Empty;
        public double FontSize { get; set; } = 12;
        public FontWeight FontWeight { get; set; } = FontWeights.Normal;
        public FontStyle FontStyle { get; set; } = FontStyles.Normal;
        public FontFamily? FontFamily { get; set; }
        public Color ForeColor { get; set; } = Colors.Black;

        protected override LayoutBox CreateLayoutBox() => Parent is Paragraph p && p.Inlines.Last == this ? new FormattingSymbolLayoutBox(this, true) : base.CreateLayoutBox();

        /// <summary>The bounds of the paragraph's first layout box, where its start symbol stands.</summary>
        public RectangleF? GetLayoutBoxParagraphStartFormattingSymbolBounds() => (Parent ?? this).FirstLayoutBox.BoundingRectangle;
    }

    public class ImageInline : Inline
    {
        public ImageInline()
        {
        }

        public ImageInline(Stream imageSource) => ImageSource = System.Windows.Media.Imaging.BitmapFrame.Create(imageSource);

        public ImageSource? ImageSource { get; set; }
        public Size Size { get; set; }
    }

    public class FloatingImageBlock : Inline
    {
        public ImageInline ImageInline { get; set; } = new();
    }

    public enum HyperlinkTargets
    {
        Blank,
        Self
    }

    public class HyperlinkInfo
    {
        public string? NavigateUri { get; set; }
        public HyperlinkTargets Target { get; set; }
        public bool IsAnchor { get; set; }
    }

    public class HyperlinkRangeStart : Inline
    {
        public HyperlinkInfo? HyperlinkInfo { get; set; }
    }

    public class HyperlinkRangeEnd : Inline
    {
        public HyperlinkRangeStart? Start { get; set; }
    }

    public class Paragraph : Block
    {
        public Paragraph() => Inlines = new DocumentElementCollection<Inline>(this);

        public DocumentElementCollection<Inline> Inlines { get; }

        public Styles.StyleDefinition Style { get; } = new();

        public override IEnumerable<DocumentElement> Children => Inlines;
    }

    public enum HeaderFooterType
    {
        Default,
        First,
        Even
    }

    public enum SectionBreakType
    {
        NextPage,
        OddPage,
        EvenPage
    }

    public class HeaderFooterBase
    {
        public RadDocument? Body { get; set; }
        public bool IsLinkedToPrevious { get; set; }

        public override string ToString() => Body is null ? string.Empty : string.Join(Environment.NewLine, Body.EnumerateChildrenOfType<Paragraph>().Select(p => string.Concat(p.Inlines.OfType<Span>().Select(s => s.Text))));
    }

    public class Header : HeaderFooterBase
    {
    }

    public class Footer : HeaderFooterBase
    {
    }

    public class HeadersFooters<T> where T : HeaderFooterBase, new()
    {
        private readonly Dictionary<HeaderFooterType, T> _Items = new();

        public bool IsEmpty => _Items.Values.All(v => v.Body is null);

        public T Default
        {
            get => this[HeaderFooterType.Default];
            set => this[HeaderFooterType.Default] = value;
        }

        public T this[HeaderFooterType type]
        {
            get => _Items.TryGetValue(type, out var v) ? v : _Items[type] = new T();
            set => _Items[type] = value;
        }
    }

    public class Section : Block
    {
        public Section() => Blocks = new DocumentElementCollection<Block>(this);

        public DocumentElementCollection<Block> Blocks { get; }
        public HeadersFooters<Header> Headers { get; } = new();
        public HeadersFooters<Footer> Footers { get; } = new();
        public SectionBreakType SectionBreakType { get; set; }
        public Size PageSize { get; set; } = new(816, 1056);
        public Thickness PageMargin { get; set; } = new(96);

        public override IEnumerable<DocumentElement> Children => Blocks;

        protected override LayoutBox CreateLayoutBox() => new SectionLayoutBox(this, (Document?.Sections.IndexOf(this) ?? 0) + 1);
    }

    public enum FieldDisplayMode
    {
        Code,
        Result,
        DisplayName
    }

    public class PageField
    {
        public FieldDisplayMode DisplayMode { get; set; } = FieldDisplayMode.Result;
    }

    public class MultipleUndoPoint
    {
        public MultipleUndoPoint(string? displayText) => DisplayText = displayText;

        public string? DisplayText { get; }
    }

    /// <summary>The document's undo stack of edit points, newest first.</summary>
    public class DocumentHistory
    {
        private readonly List<MultipleUndoPoint> _Undo = new();

        public bool IsEnabled { get; set; } = true;

        public void Add(MultipleUndoPoint point)
        {
            if (IsEnabled) _Undo.Insert(0, point);
        }

        public List<MultipleUndoPoint> GetLastUndoCommands(int count) => _Undo.Take(count).ToList();

        public void Clear() => _Undo.Clear();
    }

    public static class Unit
    {
        public static double DipToPoint(double dip) => dip * 72d / 96d;
        public static double PointToDip(double point) => point * 96d / 72d;
        public static double DipToInch(double dip) => dip / 96d;
        public static double InchToDip(double inch) => inch * 96d;
    }

    /// <summary>A position in the document: the current inline, and a location in document coordinates.</summary>
    public class DocumentFragment
    {
        private readonly RadDocument _Document;

        public DocumentFragment(RadDocument document) => _Document = document;

        public RadDocument ToDocument() => _Document;
    }

    public class DocumentPosition : IDisposable
    {
        public DocumentPosition(RadDocument document) => Document = document;

        public RadDocument Document { get; }
        public Inline? CurrentInline { get; set; }
        public PointF Location { get; private set; }

        public Inline? GetCurrentInline() => CurrentInline;

        public void SetPosition(DocumentPosition position)
        {
            CurrentInline = position.CurrentInline;
            Location = position.Location;
        }

        public void SetPosition(PointF location)
        {
            Location = location;
            LocationChanged?.Invoke(this, EventArgs.Empty);
        }

        public void MoveToFirstPositionInDocument() => CurrentInline = Document.EnumerateChildrenOfType<Inline>().FirstOrDefault();

        public void MoveToLastPositionInDocument() => CurrentInline = Document.EnumerateChildrenOfType<Inline>().LastOrDefault();

        public void MoveToDocumentEnd() => MoveToLastPositionInDocument();

        public event EventHandler? LocationChanged;

        public ParagraphLayoutBox? GetCurrentParagraphBox() =>
            CurrentInline?.Parent is Paragraph paragraph ? new ParagraphLayoutBox(paragraph) : null;

        public void Dispose()
        {
        }

        public void MoveToCurrentLineStart() => CurrentInline = (CurrentInline?.Parent as Paragraph)?.Inlines.First ?? CurrentInline;

        public bool MoveToFirstPositionInNextParagraph()
        {
            var paragraphs = Document.EnumerateChildrenOfType<Paragraph>().ToList();
            var next = paragraphs.SkipWhile(p => p != CurrentInline?.Parent).Skip(1).FirstOrDefault();
            if (next?.Inlines.First is not { } first) return false;
            CurrentInline = first;
            return true;
        }

        /// <summary>
        /// Page N is placed at (N - 1) default page heights, and section page sizes play no part.
        /// Telerik moves to the laid-out page.
        /// </summary>
        public void MoveToPage(int pageNumber) => Location = new PointF(0, (float)((pageNumber - 1) * Document.SectionDefaultPageSize.Height));

        public bool MoveToFirstPositionOnNextPage()
        {
            var page = (int)(Location.Y / Document.SectionDefaultPageSize.Height) + 1;
            MoveToPage(page + 1);
            return true;
        }

        public bool MoveToLastPositionOnPreviousPage()
        {
            var page = (int)(Location.Y / Document.SectionDefaultPageSize.Height) + 1;
            if (page <= 1) return false;
            Location = new PointF(0, (float)((page - 1) * Document.SectionDefaultPageSize.Height - 1));
            return true;
        }
    }

    public class DocumentSelection
    {
        private readonly List<Inline> _Selected = new();

        public bool IsEmpty => _Selected.Count == 0;

        public void Clear() => _Selected.Clear();

        private Inline? _Start;

        public void SetSelectionStart(DocumentPosition position)
        {
            _Selected.Clear();
            _Start = position.CurrentInline;
            if (_Start != null) _Selected.Add(_Start);
        }

        public void AddSelectionStart(DocumentPosition position) => SetSelectionStart(position);

        /// <summary>Extends the selection from its start to the given position's inline (document order).</summary>
        public void AddSelectionEnd(DocumentPosition position)
        {
            if (_Start?.Document is not { } document || position.CurrentInline is not { } end) return;
            var all = document.EnumerateChildrenOfType<Inline>().ToList();
            int a = all.IndexOf(_Start), b = all.IndexOf(end);
            _Selected.Clear();
            if (a >= 0 && b >= 0) _Selected.AddRange(all.GetRange(Math.Min(a, b), Math.Abs(b - a) + 1));
        }

        public string GetSelectedText() => string.Concat(_Selected.OfType<Span>().Select(s => s.Text));
    }

    public enum PaperTypes
    {
        A4,
        A5,
        Letter
    }

    /// <summary>Paper sizes in device-independent pixels (96 per inch).</summary>
    public static class PaperTypeConverter
    {
        public static Size ToSize(PaperTypes type) => type switch
        {
            PaperTypes.A4 => new Size(210 / 25.4 * 96, 297 / 25.4 * 96),
            PaperTypes.A5 => new Size(148 / 25.4 * 96, 210 / 25.4 * 96),
            _ => new Size(816, 1056)
        };
    }

    public class RadDocument : DocumentElement
    {
        public RadDocument()
        {
            Sections = new DocumentElementCollection<Section>(this);
            CaretPosition = new DocumentPosition(this);
        }

        public DocumentElementCollection<Section> Sections { get; }
        public DocumentHistory History { get; } = new();
        public DocumentPosition CaretPosition { get; }
        public Size SectionDefaultPageSize { get; set; } = new(816, 1056);
        public Thickness SectionDefaultPageMargin { get; set; } = new(96);
        public DocumentSelection Selection { get; } = new();
        public bool IsEmpty => !EnumerateChildrenOfType<Inline>().Any();
        public SizeF DesiredSize { get; set; }
        public bool IsLayoutValid { get; private set; }

        /// <summary>
        /// This stub counts one page per section. Telerik counts the pages its layout produces.
        /// </summary>
        public int PageCount => Sections.Count;

        public override IEnumerable<DocumentElement> Children => Sections;

        public DocumentLayout LayoutInternal => new();

        public LayoutBox DocumentLayoutBox
        {
            get
            {
                var box = new DocumentLayoutBox(this);
                foreach (var section in Sections) box.ChildLayoutBoxes.Add(section.FirstLayoutBox);
                return box;
            }
        }

        public void Measure(Size size) => DesiredSize = new SizeF((float)size.Width, (float)size.Height);

        /// <summary>
        /// Arrange only marks the layout valid and ignores the rectangle, so no layout runs in this
        /// stub, unlike Telerik's document.
        /// </summary>
        public void Arrange(Rect rect) => IsLayoutValid = true;

        /// <summary>The annotation markers (hyperlink range starts and ends, ...) of the given type.</summary>
        public IEnumerable<T> GetAnnotationMarkersOfType<T>() where T : Inline => EnumerateChildrenOfType<T>();

        public void MeasureAndArrangeInDefaultSize()
        {
            Measure(SectionDefaultPageSize);
            Arrange(new Rect(SectionDefaultPageSize));
        }
    }

    public interface IDocumentEditor
    {
        void InsertSectionBreak(SectionBreakType sectionBreakType);
        void Insert(string text);
        void InsertParagraph();
        void InsertHyperlink(HyperlinkInfo hyperlinkInfo, string hyperlinkText);
        void Delete(bool deletePrevious);
        void Undo();
        void Redo();
        void UpdateFooter(Section section, HeaderFooterType footerType, Footer footer);
    }

    /// <summary>Edits a document at its caret: text goes into the last paragraph of the last section.</summary>
    public class RadDocumentEditor : IDocumentEditor
    {
        public RadDocumentEditor(RadDocument document) => Document = document;

        public RadDocument Document { get; }

        private Paragraph CurrentParagraph
        {
            get
            {
                var section = Document.Sections.Last ?? AddSection();
                if (section.Blocks.Last is not Paragraph p) section.Blocks.Add(p = new Paragraph());
                return p;
            }
        }

        private Section AddSection()
        {
            var s = new Section();
            Document.Sections.Add(s);
            return s;
        }

        /// <summary>
        /// Text is appended as a new span in the last paragraph wherever the caret is. Telerik's
        /// editor inserts at the caret.
        /// </summary>
        public void Insert(string text)
        {
            CurrentParagraph.Inlines.Add(new Span(text));
            Document.History.Add(new MultipleUndoPoint("Insert"));
        }

        public void InsertSectionBreak(SectionBreakType sectionBreakType)
        {
            Document.Sections.Add(new Section { SectionBreakType = sectionBreakType });
            Document.History.Add(new MultipleUndoPoint("Insert Section Break"));
        }

        public void InsertField(PageField field)
        {
            CurrentParagraph.Inlines.Add(new Span("1") { FieldData = field });
        }

        /// <summary>
        /// The display mode is ignored in this stub. Telerik's editor switches every field to it.
        /// </summary>
        public void UpdateAllFields(FieldDisplayMode displayMode) => UpdateAllFields();

        public void UpdateAllFields()
        {
            foreach (var span in Document.EnumerateChildrenOfType<Span>().Where(s => s.FieldData is PageField).ToList())
            {
                span.Text = ((Document.Sections.IndexOf(span.Parent?.Parent as Section ?? Document.Sections.First!) ) + 1).ToString();
            }
        }

        public void InsertParagraph()
        {
            (Document.Sections.Last ?? AddSection()).Blocks.Add(new Paragraph());
            Document.History.Add(new MultipleUndoPoint("Insert Paragraph"));
        }

        public void InsertHyperlink(HyperlinkInfo hyperlinkInfo, string hyperlinkText)
        {
            var start = new HyperlinkRangeStart { HyperlinkInfo = hyperlinkInfo };
            var p = CurrentParagraph;
            p.Inlines.Add(start);
            p.Inlines.Add(new Span(hyperlinkText));
            p.Inlines.Add(new HyperlinkRangeEnd { Start = start });
            Document.History.Add(new MultipleUndoPoint("Insert Hyperlink"));
        }

        /// <summary>
        /// The argument is ignored here. The last inline of the last paragraph is removed and no
        /// history point is added, unlike Telerik, which deletes next to the caret or the
        /// selection.
        /// </summary>
        public void Delete(bool deletePrevious)
        {
            var p = CurrentParagraph;
            if (p.Inlines.Count > 0) p.Inlines.RemoveAt(p.Inlines.Count - 1);
        }

        /// <summary>
        /// Undo and Redo do nothing in this stub, though History still records points. Telerik's
        /// editor reverts and reapplies edits.
        /// </summary>
        public void Undo()
        {
        }

        public void Redo()
        {
        }

        public void UpdateFooter(Section section, HeaderFooterType footerType, Footer footer) => section.Footers[footerType] = footer;
    }
}

namespace Telerik.Windows.Documents.Model.Styles
{
    public class SpanProperties
    {
        public double FontSize { get; set; } = 12;
        public FontWeight FontWeight { get; set; } = FontWeights.Normal;
        public FontStyle FontStyle { get; set; } = FontStyles.Normal;
        public Color ForeColor { get; set; } = Colors.Black;
        public FontFamily? FontFamily { get; set; }
    }

    public class StyleDefinition
    {
        public SpanProperties SpanProperties { get; } = new();
    }
}
