using ClosedXML.Excel;
using INPUT.Excel;
using INPUT.Excel.FrameReporting;
using INPUT.Properties;

namespace INPUT.Tests;

/// <summary>
/// The frame report's summary table rules: a column group is dropped only when none of its cells hold a value,
/// and headers named after a row property get that property's localized text.
/// </summary>
public class FrameReportTableTests
{
    private static IXLTable Table(IXLWorkbook workbook, params SummaryRow[] rows)
        => workbook.AddWorksheet("Summary").Cell(1, 1).InsertTable(rows, "tblSummaryData", true);

    private static List<string> Headers(IXLTable table) => [.. table.HeadersRow().Cells().Select(c => c.GetValue<string>())];

    [Fact]
    public void EmptyColumnGroupsAreDroppedAndHeadersLocalized()
    {
        using var workbook = new XLWorkbook();
        var table = Table(workbook,
            new SummaryRow { Stream = 1, FrameNumber = 1, Duration = null, Size = 10 },
            new SummaryRow { Stream = 1, FrameNumber = 2, Duration = null, Size = null });

        table.TrimGroup("Duration").TrimGroup("Size");

        Assert.DoesNotContain(nameof(SummaryRow.Duration), Headers(table));
        Assert.Contains(nameof(SummaryRow.Size), Headers(table));

        table.Localize<SummaryRow>(new Localizer(key => "L:" + key));

        Assert.Contains("L:" + LocalizationKey.FrameAnalysis_FrameNumber, Headers(table));
        Assert.Contains(nameof(SummaryRow.Hash), Headers(table));
    }
}
