// Stand-in for MigraDoc's document object model (not served here): only the types and members the app uses.
// Documents hold sections of paragraphs (text and images), tables and footer text frames, measured in Units (points).
namespace MigraDoc.DocumentObjectModel
{
    public struct Unit : IComparable<Unit>
    {
        private readonly double? _Point;

        private Unit(double? point) => _Point = point;

        public static Unit Empty => new(null);
        public static Unit Zero => new(0);

        public bool IsEmpty => _Point is null;
        public double Point => _Point ?? 0;

        public static Unit FromPoint(double value) => new(value);
        public static Unit FromInch(double value) => new(value * 72);

        public static implicit operator Unit(double points) => new(points);
        public static implicit operator double(Unit unit) => unit.Point;

        public static Unit operator +(Unit a, Unit b) => new(a.Point + b.Point);
        public static Unit operator -(Unit a, Unit b) => new(a.Point - b.Point);
        public static Unit operator *(Unit a, double b) => new(a.Point * b);
        public static Unit operator /(Unit a, double b) => new(a.Point / b);

        public int CompareTo(Unit other) => Point.CompareTo(other.Point);

        public override string ToString() => IsEmpty ? string.Empty : $"{Point}pt";
    }

    /// <summary>
    /// Only red, green and blue here; MigraDoc's Color also carries alpha.
    /// </summary>
    public struct Color
    {
        public Color(byte r, byte g, byte b)
        {
            R = r;
            G = g;
            B = b;
        }

        public byte R { get; }
        public byte G { get; }
        public byte B { get; }
    }

    public static class Colors
    {
        public static Color Black => new(0, 0, 0);
        public static Color White => new(255, 255, 255);
    }

    public enum Orientation
    {
        Portrait,
        Landscape
    }

    public enum ParagraphAlignment
    {
        Left,
        Center,
        Right,
        Justify
    }

    public class Font
    {
        public Unit Size { get; set; } = 10;
        public bool Bold { get; set; }
        public Color Color { get; set; } = Colors.Black;
    }

    public class Shading
    {
        public Color? Color { get; set; }
    }

    public class ParagraphFormat
    {
        public ParagraphAlignment Alignment { get; set; }
        public Unit SpaceBefore { get; set; }
        public Font Font { get; } = new();
        public Shading Shading { get; } = new();
    }

    public class PageSetup
    {
        public Unit PageWidth { get; set; } = Unit.FromInch(8.5);
        public Unit PageHeight { get; set; } = Unit.FromInch(11);
        public Unit TopMargin { get; set; } = Unit.FromInch(1);
        public Unit BottomMargin { get; set; } = Unit.FromInch(1);
        public Unit LeftMargin { get; set; } = Unit.FromInch(1);
        public Unit RightMargin { get; set; } = Unit.FromInch(1);
        public Orientation Orientation { get; set; }

        public PageSetup Clone() => (PageSetup)MemberwiseClone();
    }

    public abstract class DocumentObject
    {
        public object? Tag { get; set; }
    }

    public class Text : DocumentObject
    {
        public Text(string content) => Content = content;

        public string Content { get; }
    }

    public class BookmarkField : DocumentObject
    {
        public BookmarkField(string name) => Name = name;

        public string Name { get; }
    }

    public class Paragraph : DocumentObject
    {
        public List<DocumentObject> Elements { get; } = new();
        public ParagraphFormat Format { get; } = new();

        public Text AddText(string text)
        {
            var t = new Text(text);
            Elements.Add(t);
            return t;
        }

        public Shapes.Image AddImage(string fileName)
        {
            var image = new Shapes.Image(fileName);
            Elements.Add(image);
            return image;
        }

        public BookmarkField AddBookmark(string name)
        {
            var b = new BookmarkField(name);
            Elements.Add(b);
            return b;
        }
    }

    public class HeaderFooter : DocumentObject
    {
        public List<DocumentObject> Elements { get; } = new();

        public Shapes.TextFrame AddTextFrame()
        {
            var frame = new Shapes.TextFrame();
            Elements.Add(frame);
            return frame;
        }

        public Paragraph AddParagraph(string? text = null)
        {
            var p = new Paragraph();
            if (text != null) p.AddText(text);
            Elements.Add(p);
            return p;
        }
    }

    public class HeadersFooters
    {
        public HeaderFooter Primary { get; } = new();
    }

    public class Section : DocumentObject
    {
        public PageSetup PageSetup { get; set; } = new();
        public List<DocumentObject> Elements { get; } = new();
        public HeadersFooters Footers { get; } = new();
        public HeadersFooters Headers { get; } = new();

        public Paragraph AddParagraph(string? text = null)
        {
            var p = new Paragraph();
            if (text != null) p.AddText(text);
            Elements.Add(p);
            return p;
        }

        public Tables.Table AddTable()
        {
            var t = new Tables.Table(this);
            Elements.Add(t);
            return t;
        }
    }

    public class Document : DocumentObject
    {
        public List<Section> Sections { get; } = new();
        public PageSetup DefaultPageSetup { get; } = new();
        public Dictionary<string, string> EmbeddedFiles { get; } = new();

        public Section AddSection()
        {
            var s = new Section { PageSetup = DefaultPageSetup.Clone() };
            Sections.Add(s);
            return s;
        }

        public void AddEmbeddedFile(string name, string path) => EmbeddedFiles[name] = path;
    }
}

namespace MigraDoc.DocumentObjectModel.Shapes
{
    public enum RelativeVertical
    {
        Margin,
        Page,
        Paragraph,
        Line
    }

    public class Image : DocumentObject
    {
        public Image(string name) => Name = name;

        public string Name { get; }
        public Unit Width { get; set; } = Unit.Empty;
        public Unit Height { get; set; } = Unit.Empty;
        public bool LockAspectRatio { get; set; }
    }

    public class TextFrame : DocumentObject
    {
        public List<Paragraph> Elements { get; } = new();
        public Unit Width { get; set; }
        public Unit Height { get; set; }
        public Unit Top { get; set; }
        public Unit Left { get; set; }
        public RelativeVertical RelativeVertical { get; set; }

        public Paragraph AddParagraph(string? text = null)
        {
            var p = new Paragraph();
            if (text != null) p.AddText(text);
            Elements.Add(p);
            return p;
        }
    }
}

namespace MigraDoc.DocumentObjectModel.Tables
{
    public class Column : DocumentObject
    {
        public Unit Width { get; set; }
        public Unit LeftPadding { get; set; }
        public Unit RightPadding { get; set; }
    }

    public class Columns : List<Column>
    {
        public object? Tag { get; set; }
    }

    public class Cell : DocumentObject
    {
        public List<Paragraph> Elements { get; } = new();
        public ParagraphFormat Format { get; } = new();

        public Paragraph AddParagraph(string? text = null)
        {
            var p = new Paragraph();
            if (text != null) p.AddText(text);
            Elements.Add(p);
            return p;
        }
    }

    public class Cells
    {
        private readonly Row _Row;

        internal Cells(Row row) => _Row = row;

        internal List<Cell> Items { get; } = new();

        /// <summary>
        /// Reading past the end appends blank cells in this stub. In MigraDoc a row gets one cell
        /// per table column, and a larger index throws.
        /// </summary>
        public Cell this[int index]
        {
            get
            {
                while (Items.Count <= index) Items.Add(new Cell());
                return Items[index];
            }
        }

        public int Count => Items.Count;
    }

    public class Row : DocumentObject
    {
        public Row() => Cells = new Cells(this);

        public Cells Cells { get; }
        public ParagraphFormat Format { get; } = new();
        public Unit TopPadding { get; set; }
        public Unit BottomPadding { get; set; }
    }

    public class Table : DocumentObject
    {
        internal Table(Section section) => Section = section;

        public Section Section { get; }
        public Columns Columns { get; } = new();
        public List<Row> Rows { get; } = new();
        public Unit BottomPadding { get; set; }
        public Unit TopPadding { get; set; }

        public Column AddColumn(Unit width)
        {
            var c = new Column { Width = width };
            Columns.Add(c);
            return c;
        }

        public Row AddRow()
        {
            var r = new Row();
            Rows.Add(r);
            return r;
        }
    }
}
