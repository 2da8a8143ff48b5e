namespace INPUT.Pdf
{
    /// <summary>
    /// Provides a collection of text elements.
    /// </summary>
    public class PdfTextElement : PdfElementBase
    {
        #region Constructors

        /// <summary>
        /// Initializes an empty text element, for use with object initializers.
        /// </summary>
        public PdfTextElement()
            : this(string.Empty) { }

        /// <summary>
        /// Initializes a new <see cref="PdfTextElement"/>.
        /// </summary>
        /// <param name="text">Text to display.</param>
        /// <param name="style">Indicates the formatting to apply to the text.</param>
        public PdfTextElement(string text, PdfFontStyle style = PdfFontStyle.Body)
        {
            // Every text element starts with exactly one run, even the parameterless one, whose
            // run holds an empty string.
            Inlines = [new PdfTextRun(text, style)];
        }

        #endregion Constructor

        #region Implicit Operators
        /// <summary>
        /// Inserts an implicit reference for a string in a <see cref="PdfTextElement"/> with the default font style.
        /// </summary>
        /// <param name="text">Text of run.</param>
        /// <returns>A new <see cref="PdfTextElement"/>.</returns>
        public static implicit operator PdfTextElement(string text) => new(text);
        #endregion Implicit Operators

        #region Properties

        /// <summary>
        /// Gets a collection containing the text and inline elements making up the text element.
        /// </summary>
        public IReadOnlyList<PdfTextRun> Inlines { get; init; }

        #endregion Properties
    }

    /// <summary>
    /// Represents a run of text with a shared style.
    /// </summary>
    public record struct PdfTextRun(string Text, PdfFontStyle Style = PdfFontStyle.Body) : IEquatable<PdfTextRun>
    {
        #region Properties

        /// <summary>
        /// Gets or sets the text.
        /// </summary>
        public string Text { get; set; } = Text;

        /// <summary>
        /// Gets or sets the formatting to apply to the text.
        /// </summary>
        public PdfFontStyle Style { get; set; } = Style;

        #endregion Properties

        #region Implicit Operators

        /// <summary>
        /// Inserts an implicit reference for a string in a <see cref="PdfTextRun"/> with the default font style.
        /// </summary>
        /// <param name="text">Text of run.</param>
        /// <returns>A new <see cref="PdfTextRun"/>.</returns>
        public static implicit operator PdfTextRun(string text) => new(text);

        /// <summary>
        /// Converts a <see cref="PdfTextRun"/> to its text.
        /// </summary>
        /// <param name="run">Text Run.</param>
        /// <returns>A new <see cref="string"/>.</returns>
        public static implicit operator string(PdfTextRun run) => run.Text;

        #endregion Implicit Operators

        /// <inheritdoc/>
        public override readonly string ToString() => Text;
    }
}
