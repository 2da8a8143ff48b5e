using ClosedXML.Excel;
using INPUT.Excel;
using INPUT.Lib;
using INPUT.Lib.Services;
using INPUT.Lightboard;
using INPUT.ViewModels.VfrLightboard;

namespace INPUT.Tests;

public class LightboardReportTests
{
    // INPUT.Lib's AddInputLib is not in its build yet; its task runner is the one it registers.
    private static ITaskRunner TaskRunner() => new TaskRunner();

    /// <summary>
    /// The sheet is named Customer, and the reader opens the saved file by its path.
    /// </summary>
    private static string CustomerWorkbook(Action<IXLWorksheet> fill)
    {
        var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xlsx");
        using var wb = new XLWorkbook();
        fill(wb.Worksheets.Add("Customer"));
        wb.SaveAs(path);
        return path;
    }

    [Fact]
    public async Task CustomerWorkbookFramesBecomeTheTimingReport()
    {
        var path = CustomerWorkbook(ws =>
        {
            // Row 1 holds a title that is not read as data. Data rows are read from below the
            // Group header in column A.
            ws.Cell("A1").Value = "Camera 3";
            ws.Cell("A3").Value = "Group";
            ws.Cell("B3").Value = "LEDs";
            ws.Cell("A4").Value = 12;
            // The LEDs are comma-separated text. Keys and values both come back as strings, so
            // "4,5" stays whole.
            ws.Cell("B4").Value = "4,5";
            ws.Cell("A5").Value = 13;
            ws.Cell("B5").Value = "7";
        });

        Dictionary<string, string> data;
        using (var reader = new CustomerWorksheetReader(path))
            data = reader.ReadFrameAndLedData();
        Assert.Equal(new Dictionary<string, string> { ["12"] = "4,5", ["13"] = "7" }, data);

        var calculations = data.Select(d =>
        {
            // With 10 ms per LED step, frame 13's single LED gives 1 × 10 = 10 in G9.
            var c = new LightboardCalculation { FrameNumber = int.Parse(d.Key), TimeSettingInMs = 10, FirstRev = 1, LastRev = 1, IsValid = true };
            c.LedsOn.AddRange(d.Value.Split(',').Select(i => new VfrLight { Index = int.Parse(i), Kind = LightKind.Interval }));
            c.FirstLed = c.LedsOn.Min(l => l.Index);
            c.LastLed = c.LedsOn.Max(l => l.Index);
            // Every calculation carries 30 ms, yet the report leaves the last frame's cell empty.
            c.TimeToNextFrame = 30;
            return c;
        }).ToList();

        var report = new MemoryStream();
        Assert.True(await new FinalWorksheetWriter(TaskRunner()).WriteExcelOutputReport(calculations, report));

        // The stream has to be rewound before ClosedXML reads back what was written.
        report.Position = 0;
        using var wb = new XLWorkbook(report);
        var sheet = wb.Worksheet("VFR Lightboard Report");
        // The header sits in row 7 and the first frame in row 8.
        Assert.Equal("Frame #", sheet.Cell("A7").GetString());
        Assert.Equal(12, sheet.Cell("A8").GetValue<int>());
        Assert.Equal("4,5", sheet.Cell("B8").GetString());
        // 5 - 4 + 1 LED steps of 10 ms.
        Assert.Equal(20, sheet.Cell("G8").GetValue<double>());
        Assert.Equal(30, sheet.Cell("I8").GetValue<double>());
        // The last frame has no next frame.
        Assert.True(sheet.Cell("I9").IsEmpty());
        Assert.Equal(10, sheet.Cell("G9").GetValue<double>());
    }

    [Fact]
    public void RowWithoutAFrameIsSkipped()
    {
        var path = CustomerWorkbook(ws =>
        {
            ws.Cell("A3").Value = "Group";
            ws.Cell("A4").Value = 12;
            ws.Cell("B4").Value = "4";
            // B5 has LEDs but A5 has no frame number, so the row is dropped.
            ws.Cell("B5").Value = "7";
        });

        using var reader = new CustomerWorksheetReader(path);
        Assert.Equal(new Dictionary<string, string> { ["12"] = "4" }, reader.ReadFrameAndLedData());
    }

    [Fact]
    public void WorkbookWithoutGroupHeaderIsRefused()
    {
        var path = CustomerWorkbook(ws => { ws.Cell("A1").Value = "Frame"; ws.Cell("A2").Value = 1; });
        using var reader = new CustomerWorksheetReader(path);
        // Without a Group header the reader throws instead of returning an empty dictionary.
        Assert.Throws<InvalidOperationException>(() => reader.ReadFrameAndLedData());
    }

    [Fact]
    public async Task ReportOfNoFramesFails()
    {
        // An empty list of calculations returns false; no report is written.
        Assert.False(await new FinalWorksheetWriter(TaskRunner()).WriteExcelOutputReport([], new MemoryStream()));
    }
}
