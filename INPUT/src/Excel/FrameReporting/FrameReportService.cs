/*
 * Helpers for building the frame analysis Excel report with ClosedXML. UserDateTime turns a
 * frame's timing into a wall-clock time. TrimGroup drops a set of table columns only when none of
 * them holds data. WriteHeader writes a label/value block at the top of a sheet and returns the
 * cell where the caller's table starts. SummaryRow defines one report row, and its column
 * properties carry localization keys.
 */
using System.Collections.Frozen;
using System.Collections.Immutable;
using System.IO;

using Norderio.Ffmpeg;

using ClosedXML.Excel;

using INPUT.Common.Extensions;
using INPUT.Lib.Models.Framing;
using INPUT.Lib.NodeData;
using INPUT.Lib.Utilities;
using INPUT.Localization;
using INPUT.Models;
using INPUT.Common.Extensions;

namespace INPUT.Excel.FrameReporting;

internal static class Extensions
{
    /// <summary>
    /// Indent level applied to both the label and the value cell of every header row.
    /// </summary>
    private const int Indent = 1;
    
    /// <summary>
    /// Prefers the frame's timestamp, shifting FileDateTime by its distance from OriginalDateTime;
    /// for example, a timestamp 5 s after OriginalDateTime gives FileDateTime plus 5 s. Without a
    /// timestamp, it adds AdjustedTimePosition seconds instead. It returns null when the frame is
    /// null or has neither value.
    /// </summary>
    public static DateTime? UserDateTime(this Frame frame, StreamInputNodeData stream)
    {
        return frame?.Timestamp switch
        {
            { } timestamp => stream.FileDateTime + (timestamp - stream.OriginalDateTime),
            null => frame?.AdjustedTimePosition switch
            {
                { } offset => stream.FileDateTime + TimeSpan.FromSeconds(offset),
                null => null
            }
        };
    }

    /// <summary>
    /// Columns are matched by their first (header) cell, ignoring case. If any matched column has
    /// content, the table is returned untouched, so the named columns are kept or deleted as one
    /// group.
    /// </summary>
    public static IXLTable TrimGroup(this IXLTable table, params string[] columnNames)
    {
        var columns = new HashSet<string>(columnNames, StringComparer.InvariantCultureIgnoreCase);

        var removableColumns = table.Columns(x => columns.Contains(x.FirstCell().GetValue<string>()));

        if (removableColumns.Select(x => x.ContentRange()).SelectMany(x => x.CellsUsed(XLCellsUsedOptions.Contents)).Any())
        {
            return table;
        }

        removableColumns.Delete();

        return table;
    }

    /// <summary>
    /// Writes a right-aligned label across merged columns A and B, with the value in column C.
    /// </summary>
    /// <summary>
    /// Writes one label/value row per entry at the top of the sheet and returns the cell, below a blank
    /// row, where the sheet's table starts.
    /// </summary>
    public static IXLCell WriteHeader(this IXLWorksheet worksheet, params (string label, string? value)[] rows)
    {
        for (var i = 0; i < rows.Length; i++)
        {
            // A null value is written as empty text, so the value cell is still set and indented.
            AddRow(i + 1, rows[i].label, rows[i].value ?? string.Empty, worksheet);
        }

        // With two entries, labels fill rows 1 and 2, row 3 stays blank, and the returned cell is
        // A4.
        return worksheet.Cell(rows.Length + 2, 1);
    }

    private static void AddRow(int row, string label, string value, IXLWorksheet worksheet)
    {
        var labelRange = worksheet.Range($"A{row}:B{row}").Merge();

        labelRange.Value = label;
        labelRange.Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Right;
        labelRange.Style.Alignment.Indent = Indent;

        var valueRange = worksheet.Cell(row, 3).AsRange();
        valueRange.Value = value;
        valueRange.Style.Alignment.Indent = Indent;
    }
}

public record struct SummaryRow
{
    [Localization(Properties.LocalizationKey.FrameAnalysis_CameraName)]
    public string CameraName { get; set; }
    
    [Localization(Properties.LocalizationKey.FrameAnalysis_Stream)]
    public int Stream { get; set; }
    
    [Localization(Properties.LocalizationKey.FrameAnalysis_FrameNumber)]
    public int FrameNumber { get; set; } 
    
    [Localization(Properties.LocalizationKey.FrameAnalysis_FrameType)]
    public string FrameType { get; set; }
    
    [Localization(Properties.LocalizationKey.FrameAnalysis_RunningTime)]
    public string RunningTime { get; set; }
    
    [Localization(Properties.LocalizationKey.FrameAnalysis_Duration)]
    public double? Duration { get; set; }
    
    [Localization(Properties.LocalizationKey.FrameAnalysis_DateTime)]
    public DateTime? DateTime { get; set; }
    
    [Localization(Properties.LocalizationKey.FrameAnalysis_AdjustedDateTime)]
    public DateTime? AdjustedDateTime { get; set; }
    
    [Localization(Properties.LocalizationKey.FrameAnalysis_Position)]
    public long? Position { get; set; }
    
    [Localization(Properties.LocalizationKey.FrameAnalysis_Size)]
    public long? Size { get; set; }
    
    [Localization(Properties.LocalizationKey.FrameAnalysis_Gps)]
    public string CalculatedGps { get; set; }
    
    /// <summary>
    /// Hash is the only property in this record without a localization key.
    /// </summary>
    public string Hash { get; set; }
    
    [Localization(Properties.LocalizationKey.FrameAnalysis_MarkedImageName)]
    public string MarkedImageName { get; set; }
    
    [Localization(Properties.LocalizationKey.FrameAnalysis_MarkedImageNote)]
    public string MarkedImageNote { get; set; }
}
