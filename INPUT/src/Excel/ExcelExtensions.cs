/*
 * Finds a sheet's header row by scanning rows in order for a cell in column A or B whose text is
 * "GROUP", ignoring case, and provides the regex helper that turns a cell reference into its
 * column letters.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;

namespace INPUT.Excel
{
    internal static partial class ExcelExtensions
    {
        internal static uint IdentifyHeaderRow(this SheetData sheetData, WorkbookPart workbookPart)
        {
            foreach (Row row in sheetData.Elements<Row>())
            {
                // Cells without a CellValue are skipped, and a missing CellReference yields an
                // empty column name, so it never matches.
                foreach (var cell in row.Elements<Cell>()
                             .Where(c => (GetColumnName(c.CellReference?.Value).Equals("A", StringComparison.OrdinalIgnoreCase)
                                          || GetColumnName(c.CellReference?.Value).Equals("B", StringComparison.OrdinalIgnoreCase))
                                         && c.CellValue != null))
                {
                    if (GetCellValue(cell, workbookPart).ToUpperInvariant().Equals("GROUP", StringComparison.OrdinalIgnoreCase))
                    {
                        return row.RowIndex;
                    }
                }
            }

            // Reached only when no row matches.
            throw new InvalidOperationException("Unable to locate header row");
        }

        internal static string GetColumnName(string? cellName)
        {
            // Takes the first run of letters, so "AB12" gives "AB" and null gives an empty string.
            return _Regex.Match(cellName ?? String.Empty).Value;
        }

        private static readonly Regex _Regex = new Regex(@"[A-Za-z]+");
    }
}
