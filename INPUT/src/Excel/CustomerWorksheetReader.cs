/*
 * Opens a spreadsheet file for editing and reads two columns from its first worksheet part into a
 * dictionary: after the header row, column A gives the key and column B the value. Cells are
 * placed by their letter reference, not by their order in the row, and shared-string cells are
 * resolved through the workbook's shared string table. The document stays open until Dispose,
 * which must be called to release the file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using INPUT.Lib.Utilities;

namespace INPUT.Excel;

public class CustomerWorksheetReader : Disposable
{
    private uint _HeaderRow;
    public SheetData WorksheetData { get; }
    private readonly SpreadsheetDocument _SpreadsheetDocument;
    private readonly WorkbookPart _WorkbookPart;
    public CustomerWorksheetReader(string path)
    {
        if (string.IsNullOrWhiteSpace(path))
            throw new ArgumentException("Excel path is null or whitespace", nameof(path));
        _SpreadsheetDocument = SpreadsheetDocument.Open(path, true);
        _WorkbookPart = _SpreadsheetDocument.WorkbookPart!;
        // First() throws if the workbook has no worksheet part or the sheet has no SheetData.
        WorksheetPart? worksheetPart = _WorkbookPart.WorksheetParts.First();
        WorksheetData = worksheetPart.Worksheet.Elements<SheetData>().First();
    }
    public Dictionary<string, string> ReadFrameAndLedData()
    {
        // Only rows whose index is greater than this header row are read.
        _HeaderRow = WorksheetData.IdentifyHeaderRow(_WorkbookPart);

        Dictionary<string, string> data = [];
        foreach (Row? row in WorksheetData.Elements<Row>().Where(x => x.RowIndex! > _HeaderRow))
        {
            Cell[]? rowCells = CellsByColumn(row, 2);
            // Rows with an empty first cell are skipped; an empty second cell gives an empty string.
            if (rowCells[0]?.CellValue is null)
                continue;
            string frame;
            if (rowCells[0].DataType is not null && rowCells[0].DataType == CellValues.SharedString)
                frame = RetrieveValueFromStringTable(rowCells, 0);
            else
                frame = rowCells[0].CellValue!.Text;
            string led;
            if (rowCells[1]?.DataType is not null && rowCells[1].DataType == CellValues.SharedString)
                led = RetrieveValueFromStringTable(rowCells, 1);
            else
                led = rowCells[1]?.CellValue?.Text ?? "";
            // Dictionary.Add throws on a repeated key, so a duplicate value in column A ends the
            // read with an exception.
            data.Add(frame, led);
        }
        return data;
    }

    private static Cell[] CellsByColumn(Row row, int count)
    {
        Cell[] cells = new Cell[count];
        int pos = 0;
        foreach (Cell cell in row.Elements<Cell>())
        {
            int col = pos;
            string? reference = cell.CellReference?.Value;
            if (!string.IsNullOrEmpty(reference))
                col = ExcelExtensions.GetColumnName(reference).Aggregate(0, (n, c) => n * 26 + (char.ToUpperInvariant(c) - 'A' + 1)) - 1;
            if (col >= 0 && col < count)
                cells[col] = cell;
            pos = col + 1;
        }
        return cells;
    }

    private string RetrieveValueFromStringTable(Cell[] rowCells, int columnNumber)
    {
        string value = "";
        // The cell text is an index into the shared string table. Non-numeric text leaves the
        // value empty, and an index past the end of the table makes ElementAt throw. Plain text is
        // preferred, then all inner text, then raw XML.
        if (int.TryParse(rowCells[columnNumber].InnerText, out int stringPos))
        {
            SharedStringItem? dataElement = GetSharedStringItemById(_WorkbookPart, stringPos);
            if (dataElement.Text is not null)
                value = dataElement.Text.Text;
            else if (!string.IsNullOrEmpty(dataElement.InnerText))
                value = dataElement.InnerText;
            else if (!string.IsNullOrEmpty(dataElement.InnerXml))
                value = dataElement.InnerXml;
        }
        return value;
    }

    public static SharedStringItem GetSharedStringItemById(WorkbookPart workbookPart, int id) => 
        workbookPart.SharedStringTablePart!.SharedStringTable.Elements<SharedStringItem>().ElementAt(id);

    protected override void Dispose(bool disposing)
    {
        // The document is closed only on an explicit Dispose, not on the finalizer path.
        if (!disposing)
            return;
        _SpreadsheetDocument.Dispose();
    }
}
