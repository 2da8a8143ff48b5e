/*
 * Builds an image report from a request. It first adds an optional table of contents sized to the
 * item count, then one page per item, reporting progress as it goes, and finally saves the result
 * to the request's output file.
 */
using System;
using System.Threading.Tasks;
using CommunityToolkit.Diagnostics;
using Microsoft.Extensions.Logging;

namespace INPUT.Pdf.ImageReports;

public class ImageReportGenerator : IImageReportGenerator
{
    private ILogger<ImageReportGenerator> Logger { get; }

    private Func<ImageReport> ReportFactory { get; }

    public ImageReportGenerator(ILogger<ImageReportGenerator> logger, Func<ImageReport> reportFactory)
    {
        Logger = logger ?? throw new ArgumentNullException(nameof(logger));
        ReportFactory = reportFactory ?? throw new ArgumentNullException(nameof(reportFactory));
    }

    public async Task GenerateReport(ImageReportRequest request, IProgress<int> progress)
    {
        Guard.IsNotNull(request);

        // The report instance is obtained from the factory on each call, and every later step
        // writes into it.
        var imgReport = ReportFactory();

        if (request.Options.IncludeTableOfContents)
        {
            await imgReport.AddTableOfContents(request.Options, request.ImageReportItems.Count)
                .ConfigureAwait(false);
        }

        int i = 0;
        int pageNumber = 1;
        foreach (var imageReportItem in request.ImageReportItems)
        {
            // Post-increment passes the current value, so pages are numbered from 1 in item order.
            await imgReport.AddImagePage(imageReportItem, request.Options, pageNumber++)
                .ConfigureAwait(false);

            // Progress is a whole-number percentage; with 3 items the reports are 33, 66 and 100.
            // An empty list never enters the loop, so the division by zero never occurs.
            progress.Report(++i * 100 / request.ImageReportItems.Count);
        }

        imgReport.Save(request.OutputFile);
    }
}
