/*
 * Extension methods that reshape a ClosedXML table after it has been filled, each returning the
 * same table so the calls can be chained. Most of them work column by column through ContentRange,
 * which leaves out the header cell. Localize looks up each header as a property name of T and then
 * overwrites it with a label, so it only acts on headers that still hold property names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ClosedXML;
using ClosedXML.Excel;
using INPUT.Lib.Extensions;
using INPUT.Localization;
using INPUT.Properties;

namespace INPUT.Excel;

internal static class ClosedXmlExtensions
{
    /// <summary>
    /// Built once from the long date-time pattern by replacing one resource string with another,
    /// ignoring case; Localize applies it to date columns.
    /// </summary>
    private static string ExcelDateFormat { get; } = DateTimeMixins.NorderioLongDateTimePattern
                                                         .Replace(Resources.Bytes_, Resources.Byte_, StringComparison.InvariantCultureIgnoreCase);

    /// <summary>
    /// The column without its first (header) cell: a column spanning A1:A10 gives A2:A10.
    /// </summary>
    public static IXLRange ContentRange(this IXLRangeColumn column) =>
        column.AsRange().Range(column.FirstCell().CellBelow(), column.LastCell());
    /// <summary>
    /// Indents the cells of the columns whose header the selector picks.
    /// </summary>
    public static IXLTable Indent(this IXLTable table, Func<string, bool> columnSelector, int level)
    {
        // The selector receives each column's header text, and the indent covers the whole column,
        // header included.
        foreach (var column in table.Columns(x => columnSelector(x.FirstCell().GetValue<string>())))
        {
            column.Style.Alignment.Indent = level;
        }

        return table;
    }

    /// <summary>
    /// Neighbouring header cells that read the same are merged into one.
    /// </summary>
    public static IXLTable MergeHeaderValues(this IXLTable table)
    {
        var cells = table.HeadersRow().Cells().ToList();
        for (var start = 0; start < cells.Count;)
        {
            var end = start;
            var text = cells[start].GetValue<string>();
            // Grows end across the run of cells equal to the start cell: for headers A, A, B the
            // first pass gives start 0 and end 1, merges those two cells and moves start to 2.
            // Blank headers compare equal too, so neighbouring blanks also merge.
            while (end + 1 < cells.Count && cells[end + 1].GetValue<string>() == text)
            {
                end++;
            }

            if (end > start)
            {
                table.Worksheet.Range(cells[start], cells[end]).Merge();
            }

            start = end + 1;
        }

        return table;
    }

    public static IXLTable TrimEmpty(this IXLTable table)
    {
        // Works right to left over a snapshot, so a deletion only shifts columns already checked.
        // Only contents below the header count, so a column holding just a header is deleted.
        table.Columns()
            .ToList()
            .AsEnumerable()
            .Reverse()
            .Where(x => !x.ContentRange().CellsUsed(XLCellsUsedOptions.Contents).Any())
            .ForEach(x => x.Delete());
        return table;
    }

    public static IXLTable Localize<T>(this IXLTable table, ILocalizer localizer)
    {
        // Keys are case-sensitive property names, so a header must match one exactly to be
        // changed.
        Dictionary<string, PropertyInfo>? headers = typeof(T).GetProperties()
            .ToDictionary(x => x.Name);
        table.Columns()
            .ForEach(column =>
            {
                string header = column.FirstCell().GetValue<string>();
                if (!headers.TryGetValue(header, out PropertyInfo? property))
                    return;
                IXLRange? range = column.ContentRange();
                // DateTime and nullable DateTime columns get the date format on their body cells
                // only.
                if (property.PropertyType == typeof(DateTime) || property.PropertyType == typeof(DateTime?))
                    range.Style.DateFormat.SetFormat(ExcelDateFormat);
                if (property.GetCustomAttribute<LocalizationAttribute>() is {} localization)
                    column.FirstCell().Value = localizer[localization.LocalizationKey];
            });
        return table;
    }

    public static IXLTable FitColumns(this IXLTable table)
    {
        IXLRangeColumns? columns = table.Columns();
        columns.ForEach(column =>
        {
            // Body cells are right aligned, and the width is fitted to the whole worksheet column,
            // header included.
            column.ContentRange().Style.Alignment.SetHorizontal(XLAlignmentHorizontalValues.Right);
            column.WorksheetColumn().AdjustToContents();
        });
        return table;
    }
}
