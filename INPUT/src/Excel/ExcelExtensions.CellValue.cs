using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;

namespace INPUT.Excel
{
    internal static partial class ExcelExtensions
    {
        /// <summary>
        /// Returns a cell's text: a shared-string cell is looked up in the workbook's string table,
        /// any other cell gives its stored value.
        /// </summary>
        internal static string GetCellValue(Cell cell, WorkbookPart workbookPart)
        {
            string value = cell.CellValue?.Text ?? string.Empty;
            if (cell.DataType is not null && cell.DataType == CellValues.SharedString && int.TryParse(value, out int id))
                return CustomerWorksheetReader.GetSharedStringItemById(workbookPart, id).InnerText;
            return value;
        }
    }
}
