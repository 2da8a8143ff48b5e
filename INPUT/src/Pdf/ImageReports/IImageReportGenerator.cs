/*
 * Generates an image report asynchronously, sending integer progress through the supplied
 * reporter.
 */
namespace INPUT.Pdf.ImageReports;

public interface IImageReportGenerator
{
    Task GenerateReport(ImageReportRequest request, IProgress<int> progress);
}
