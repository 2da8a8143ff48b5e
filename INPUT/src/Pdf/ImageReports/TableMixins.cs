namespace INPUT.Pdf.ImageReports;

using CommunityToolkit.Diagnostics;
using MigraDoc.DocumentObjectModel;
using MigraDoc.DocumentObjectModel.Tables;
using INPUT.Models;
using Unit = MigraDoc.DocumentObjectModel.Unit;

/// <summary>
///     Provides table styling and layout helpers for MigraDoc tables.
/// </summary>
public static class TableMixins
{
    /// <summary>
    ///     Gets the color used for hyperlinks within PDF documents.
    /// </summary>
    private static readonly Color _HyperlinkColor = new(5, 99, 193);

    /// <summary>
    ///     Percentage of the table width allocated for the Page Number column in table-of-contents tables.
    /// </summary>
    private const float TableOfContentsPageNumberColumnPercentage = 0.1F;

#pragma warning disable S4487 // Unread "private" fields should be removed
#pragma warning disable SA1204 // Specified static class should be made static.
    extension(Table tableOfContents)
#pragma warning restore SA1204 // Specified static class should be made static.
#pragma warning restore S4487 // Unread "private" fields should be removed
    {
        /// <summary>
        ///     Adds a header row to the table of contents with column definitions based on metadata categories and headers.
        /// </summary>
        /// <param name="usableWidth">The total width available to the table.</param>
        /// <param name="options">Metadata configuration containing categories and header text.</param>
        /// <remarks>
        ///     This method customizes cell formatting, font size, and color for a header-style row
        ///     and registers metadata categories for later row population.
        /// </remarks>
        public void AddTableRowHeader(Unit usableWidth,
                                      ImageReportOptions options)
        {
            Guard.IsNotNull(tableOfContents);
            Guard.IsNotNull(options);
            Guard.IsNotNull(tableOfContents.Section);

            var metadataCategories = new Dictionary<int, MetadataCategory>();

            Unit pageNumberColumnWidth = usableWidth * TableOfContentsPageNumberColumnPercentage;
            // The page number column takes 10% and the rest is split evenly. With a usable width
            // of 500pt and 3 categories, that is 50pt plus three 150pt columns. An empty category
            // list divides by zero.
            Unit columnWidth = usableWidth * (1 - TableOfContentsPageNumberColumnPercentage) / options.MetadataCategories.Count;

            // One column is added per category before any row exists, because MigraDoc rows get
            // their cells from the columns already defined.
            foreach (MetadataCategory _ in options.MetadataCategories)
            {
                Column column = tableOfContents.AddColumn(columnWidth);
                column.LeftPadding = 0;
                column.RightPadding = 0;
            }

            Column pageNumberColumn = tableOfContents.AddColumn(pageNumberColumnWidth);
            pageNumberColumn.LeftPadding = 0;
            pageNumberColumn.RightPadding = 0;

            Row row = tableOfContents.AddRow();
            row.BottomPadding = 2;
            row.TopPadding = 2;

            var index = 0;
            // Categories are iterated in the same order as the columns above, so cell index i and
            // dictionary key i both refer to the i-th category.
            foreach (MetadataCategory category in options.MetadataCategories)
            {
                metadataCategories[index] = category;

                Paragraph ph = row.Cells[index].AddParagraph(category.DisplayName);
                ph.Format.Font.Size = 18;
                row.Cells[index].Format.Shading.Color = Colors.Black;
                ph.Format.Font.Color = Colors.White;
                index++;
            }

            // After the loop, index equals the category count, which is the last column added
            // above. A null header becomes an empty cell.
            Paragraph pageNumberText = row.Cells[index].AddParagraph(options.PageNumberHeader ?? string.Empty);
            row.Cells[index].Format.Shading.Color = Colors.Black;
            pageNumberText.Format.Font.Size = 18;
            pageNumberText.Format.Font.Color = Colors.White;

            // The column-to-category map is stored on the table so later row population can look
            // up which category each column holds.
            tableOfContents.RegisterCategories(metadataCategories);
        }

        /// <summary>
        ///     Adds one row for a report page: the item's value for each registered category, then the page number.
        /// </summary>
        public void AddPageToTableOfContents(ImageReportItemBase reportItem, int pageNumber)
        {
            Guard.IsNotNull(tableOfContents);
            Guard.IsNotNull(reportItem);

            var categories = tableOfContents.GetCategories() ?? [];
            Row row = tableOfContents.AddRow();
            foreach (var (index, category) in categories)
            {
                row.Cells[index].AddParagraph(reportItem.Metadata.Get<object>(category.MetadataKey)?.ToString() ?? string.Empty);
            }

            row.Cells[categories.Count].AddParagraph(pageNumber.ToString(System.Globalization.CultureInfo.CurrentCulture));
        }
    }

    extension(Table table)
    {
        /// <summary>
        ///     Associates metadata categories with a table's columns using MigraDoc's Tag property.
        /// </summary>
        /// <param name="table">The table to register categories on.</param>
        /// <param name="categories">A dictionary mapping column indexes to metadata categories.</param>
        /// <remarks>
        ///     Used so later code can retrieve metadata categories per column.
        /// </remarks>
        public void RegisterCategories(Dictionary<int, MetadataCategory> categories)
        {
            // This replaces any map registered earlier on the same table.
            table.Columns.Tag = categories;
        }

        /// <summary>
        ///     Retrieves the metadata categories previously registered on the table.
        /// </summary>
        /// <param name="table">The table instance.</param>
        /// <returns>
        ///     A dictionary of column indexes to metadata categories, or <c>null</c> if none were registered.
        /// </returns>
        public Dictionary<int, MetadataCategory>? GetCategories()
        {
            // This returns null when no map was registered, or when Tag holds some other type.
            return table.Columns.Tag as Dictionary<int, MetadataCategory>;
        }
    }
}
