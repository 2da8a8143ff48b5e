/*
 * Builds a two-column label/value table of case details near the top of a report section.
 * AddInfoHeader frames the table with spacer paragraphs and calls the private AddInfo helper once
 * per row. Case name and creator rows are added only when their values are not blank. The item
 * count and creation time rows are always added.
 */
namespace INPUT.Pdf.ImageReports;

using System.Globalization;
using CommunityToolkit.Diagnostics;
using MigraDoc.DocumentObjectModel;
using Tables = MigraDoc.DocumentObjectModel.Tables;

public static class SectionMixins
{
    private const float InfoLabelColumnWidthPercentage = 0.4F;
    private const float InfoValueColumnWidthPercentage = 0.6F;
    private const double SectionSpacingInches = 0.1;

    private static void AddInfo(Tables.Table table,
                                string header,
                                string value)
    {
        Tables.Row row = table.AddRow();
        // The colon is appended here, so header texts are passed in without one.
        Paragraph headerText = row.Cells[(int)TableColumnIndex.Labels].AddParagraph(header + ':');

        // This row-level size covers the header paragraph; the value paragraph sets the same size
        // again on its own format.
        row.Format.Font.Size = 16;
        headerText.Format.Font.Bold = true;

        Paragraph valueText = row.Cells[(int)TableColumnIndex.Values].AddParagraph(value);
        valueText.Format.Font.Size = 16;
        valueText.Format.Font.Bold = true;
    }

    extension(Section section)
    {
        /// <summary>
        ///     Adds the Case Information header section to the document.
        /// </summary>
        /// <param name="section">The document section to add the header to.</param>
        /// <param name="caseInfo">The case information data to display.</param>
        /// <param name="usableWidth">The available width for the header content.</param>
        public void AddInfoHeader(CaseInfo caseInfo,
                                  Unit usableWidth,
                                  int numberOfItems)
        {
            // Both guards run before anything is added, so a failed call leaves the section
            // unchanged.
            Guard.IsNotNull(section);
            Guard.IsNotNull(caseInfo);

            section.AddParagraph().Format.SpaceBefore = Unit.FromInch(SectionSpacingInches);

            Tables.Table headerTable = section.AddTable();

            // The two percentages sum to 1.0, so the table spans the full usable width; for
            // example, 7 inches gives 2.8 and 4.2 inches.
            Unit labelWidth = usableWidth * InfoLabelColumnWidthPercentage;
            Unit valueWidth = usableWidth * InfoValueColumnWidthPercentage;

            headerTable.BottomPadding = Unit.FromPoint(4);
            headerTable.AddColumn(labelWidth);
            headerTable.AddColumn(valueWidth);

            if (!string.IsNullOrWhiteSpace(caseInfo.CaseName))
            {
                AddInfo(headerTable,
                        caseInfo.CaseNameHeader,
                        caseInfo.CaseName);
            }

            AddInfo(headerTable,
                    caseInfo.NumberOfItemsHeader,
                    numberOfItems.ToString(CultureInfo.CurrentCulture));

            if (!string.IsNullOrWhiteSpace(caseInfo.CreatedBy))
            {
                AddInfo(headerTable,
                        caseInfo.CreatedByHeader,
                        caseInfo.CreatedBy);
            }

            // The shown time is the UTC moment of this call, formatted with the current culture.
            AddInfo(headerTable,
                    caseInfo.CreatedOnHeader,
                    DateTime.UtcNow.ToString(CultureInfo.CurrentCulture));

            // Add a spacer paragraph after info header
            section.AddParagraph().Format.SpaceBefore = Unit.FromInch(SectionSpacingInches);
        }
    }
}
