using System.Globalization;
using System.IO;
using INPUT.Imaging;
using INPUT.Models;
using INPUT.Properties;
using OpenCvSharp;

namespace INPUT.Pdf.CameraMatchOverlay;

/// <summary>
/// Writes the camera match margin of error report.
/// </summary>
internal static class PdfUtilities
{
    /// <summary>
    /// Writes the report to filePath: the scanner accuracy, the overlay with each measured line drawn
    /// and numbered, and a table of the lines' lengths. Null when the report could not be written.
    /// </summary>
    public static PdfExportResult? SaveNarrativeReport(ILocalizer loc, ProcessedCameraOverlayData data, string filePath)
    {
        ArgumentNullException.ThrowIfNull(loc);
        ArgumentNullException.ThrowIfNull(data);

        try
        {
            var configuration = new PdfDocumentConfiguration
            {
                Header = loc.GetString(LocalizationKey.CameraMatchOverlay_MOEReport_Header_Text).ToUpper(CultureInfo.CurrentCulture),
            };

            using var stream = File.Create(filePath);
            using var exportManager = new PdfExportManager(configuration, stream);

            if (data.ScannerAccuracy is { } scannerAccuracy)
            {
                exportManager.Add(new PdfTextElement($"{loc.GetString(LocalizationKey.CameraMatchOverlay_MOEReport_ScannerAccuracy_Text)} {scannerAccuracy}"));
                exportManager.AddSeparator();
            }

            if (data.TempImage is { IsDisposed: false } overlayImage)
            {
                using var image = overlayImage.ToBgr();
                var number = 1;
                foreach (var line in data.OverlayLines)
                {
                    image.DrawLine(line.Start, line.End, line.LineColor, 2);
                    image.PutText((number++).ToString(CultureInfo.CurrentCulture),
                        new OpenCvSharp.Point((line.Start.X + line.End.X) / 2, (line.Start.Y + line.End.Y) / 2),
                        HersheyFonts.HersheySimplex, 1, line.TextColor, 2);
                }

                exportManager.Add(new PdfImage { Bitmap = image.ImEncode(".png") });
                exportManager.AddSeparator();
            }

            var table = new PdfTable(2)
            {
                Cells =
                {
                    loc.GetString(LocalizationKey.CameraMatchOverlay_MOEReport_LineNumber_Text),
                    loc.GetString(LocalizationKey.CameraMatchOverlay_MeasuredLines_Text),
                },
            };
            var index = 1;
            foreach (var line in data.OverlayLines)
            {
                table.Cells.Add((index++).ToString(CultureInfo.CurrentCulture));
                table.Cells.Add(new PhysicalSize((decimal)line.Meters, Unit.Meters).ToString());
            }

            exportManager.Add(table);

            // The result is taken before the stream is disposed, as the other report writers do.
            return exportManager.GetPdfExportResult();
        }
        catch (Exception)
        {
            return null;
        }
    }
}
