using System.Windows;

using INPUT.Lib.Extensions;

namespace INPUT.Pdf
{
    /// <summary>
    /// Provides a collection of text elements arranged as a single paragraph.
    /// </summary>
    public class PdfParagraphElement : PdfTextElement
    {
        #region Constructors

        /// <summary>
        /// Initializes an empty paragraph element, for use with object initializers.
        /// </summary>
        public PdfParagraphElement() { }

        /// <summary>
        /// Initializes a new <see cref="PdfParagraphElement"/>.
        /// </summary>
        /// <param name="inlines">Text and inline elements making up the text element.</param>
        public PdfParagraphElement(IEnumerable<PdfTextElement> inlines)
        {
            // The inlines are copied in enumeration order, so the sequence is read once; a null
            // sequence throws here rather than leaving the paragraph empty.
            Inlines.AddRange(inlines);
        }

        /// <summary>
        /// Initializes a new <see cref="PdfParagraphElement"/>.
        /// </summary>
        /// <param name="text">Text to display.</param>
        /// <param name="style">Indicates the formatting to apply to the text.</param>
        public PdfParagraphElement(string text, PdfFontStyle style = PdfFontStyle.Body)
        {
            // Each string constructor yields exactly one inline holding a single styled run, so
            // one paragraph built this way carries a single style.
            Inlines.Add(new PdfTextElement(text, style));
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Gets a collection containing the text and inline elements making up the text element.
        /// </summary>
        public new IList<PdfTextElement> Inlines { get; } = new List<PdfTextElement>();

        /// <summary>
        /// Gets or sets the spacing before this paragraph.
        /// </summary>
        public float SpacingBefore { get; init; }

        /// <summary>
        /// Gets or sets the spacing after this paragraph.
        /// </summary>
        public float SpacingAfter { get; init; }

        /// <summary>
        /// Gets or sets the alignment of paragraph.
        /// </summary>
        public TextAlignment Alignment { get; init; }

        /// <summary>
        /// Creates an instance of <see cref="PdfParagraphElement"/> with a subtitle and preset spacing.
        /// </summary>
        /// <param name="text">Text for the subtitle.</param>
        /// <returns>A new <see cref="PdfParagraphElement"/>.</returns>
        public static PdfParagraphElement Subtitle(string text)
            => new(text, PdfFontStyle.Subtitle) { SpacingBefore = 8f, SpacingAfter = 4f };

        #endregion Properties
    }
}
