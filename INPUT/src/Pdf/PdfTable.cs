namespace INPUT.Pdf
{
    /// <summary>
    /// Represents a table in a PDF report.
    /// </summary>
    public class PdfTable : PdfElementBase
    {
        #region Constructors

        /// <summary>
        /// Initializes a new <see cref="PdfTable"/> with the specified column widths.
        /// </summary>
        /// <param name="columnWidths">Optional native column widths.</param>
        /// <example>
        /// Creates a new <see cref="PdfTable"/> with three columns with the first column accounting for 30% of the width, 
        /// the remaining two columns accounting for half as much. 80% is also specified as the width for the table.
        /// <code>
        /// var table = new PdfTable(30, 15, 15) { WidthPercentage = 80 };
        /// </code>
        /// </example>
        public PdfTable(params float[] columnWidths)
        {
            // This assignment is always overwritten by the next line, so an empty array leaves the
            // table with zero columns rather than one.
            ColumnWidths = [1f];

            // The array is kept as passed, not copied, so later writes to the caller's array
            // change the widths; values are relative, so 30, 15, 15 gives 50%, 25%, 25%.
            ColumnWidths = columnWidths;
        }

        /// <summary>
        /// Creates a new <see cref="PdfTable"/> with the specified number of columns.
        /// </summary>
        /// <param name="numberOfColumns">Number of columns to create.</param>
        /// <remarks>
        /// The specified number of columns will be created with a column width of 1. 
        /// If you want to change this call the other <see cref="PdfTable"/> constructor manually.
        /// </remarks>
        public PdfTable(int numberOfColumns)
            : this([.. Enumerable.Repeat(1f, numberOfColumns)]) { }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Gets a collection containing the cells making up the table.
        /// </summary>
        public IList<PdfTableCell> Cells { get; } = [];

        /// <summary>
        /// Gets or sets the column widths.
        /// </summary>
        /// <remarks>
        /// The sum of the individual column widths is not important as they are used as relative values, not native.
        /// For example, a table can contain two columns each with a width of 1. You can think of these values
        /// as percentages if you will. If you want the first column to take up 20% of the table width 
        /// and the second column the rest, you can set the widths to 20 and 80, respectively.
        /// </remarks>
        public IReadOnlyList<float> ColumnWidths { get; init; }

        /// <summary>
        /// Gets or sets the relative width of the table as a percentage of the page size.
        /// </summary>
        public float WidthPercentage { get; init; } = 80f;

        /// <summary>
        /// Gets or sets the thickness of the table's header and data cells. (0 = no border).
        /// </summary>
        public int BorderThickness { get; init; }

        /// <summary>
        /// Gets or sets the spacing before the table.
        /// </summary>
        public float SpacingBefore { get; init; }

        /// <summary>
        /// Gets or sets the spacing after the table.
        /// </summary>
        public float SpacingAfter { get; init; }

        /// <summary>
        /// Gets or sets whether the table and its data should be kept on a single page.
        /// </summary>
        /// <remarks>
        /// This should only be used on very small tables.
        /// </remarks>
        public bool KeepTogether { get; init; }

        #endregion Properties
    }

    /// <summary>
    /// Represents a cell in a <see cref="PdfTable"/> instance.
    /// </summary>
    /// <param name="Element">Element making up the cell.</param>
    public record PdfTableCell(PdfElementBase Element)
    {
        #region Implicit Operators
        /// <summary>
        /// Lets any element be placed straight into Cells, with the cell's defaults of a column
        /// span of 1 and no padding.
        /// </summary>
        public static implicit operator PdfTableCell(PdfElementBase element) => new(element);
        /// <summary>
        /// A string becomes a body-style text element inside a cell, so plain strings can be listed
        /// as cells directly.
        /// </summary>
        public static implicit operator PdfTableCell(string text) => new((PdfTextElement)text);
        #endregion Implicit Operators

        #region Properties

        /// <summary>
        /// Gets or sets the element making up the cell.
        /// </summary>
        public PdfElementBase Element { get; init; } = Element;

        /// <summary>
        /// Gets or sets the number of columns to be spanned by this cell.
        /// </summary>
        public int ColumnSpan { get; init; } = 1;

        /// <summary>
        /// Gets or sets the cell padding.
        /// </summary>
        public float Padding { get; init; }

        #endregion Properties
    }
}
