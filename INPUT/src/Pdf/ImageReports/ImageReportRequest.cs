/*
 * Bundles one image report's items, options and output file path into a record.
 */
namespace INPUT.Pdf.ImageReports;

using System.Collections.Generic;

public record ImageReportRequest(IList<ImageReportItemBase> ImageReportItems,
                                 ImageReportOptions Options,
                                 string OutputFile)
{
    /// <summary>
    /// Declared get-only, so neither init nor a with-expression can replace the list.
    /// </summary>
    public IList<ImageReportItemBase> ImageReportItems { get; } = ImageReportItems;
}
