/*
 * Adds a worksheet of per-frame probe data for one input node to a ClosedXML workbook. When the
 * index service reports an ace-format file whose source path differs from its original path, the
 * sheet holds only a merged, centred notice and is protected. Otherwise the rows become a
 * localized table with a frozen header row.
 */
using ClosedXML.Excel;
using INPUT.Lib.Arguments.Interfaces;
using INPUT.Lib.Indexing;
using INPUT.Properties;
using Microsoft.Extensions.Options;

namespace INPUT.Excel.FrameReporting;

public class ProbeReport : IFrameReport
{
    public const string DataTable = "tblProbeData";

    private ILocalizer StringLocalizer { get; }
    private IIndexService IndexService { get; }
    private IOptions<GeneralAppSettings> AppSettings { get; }

    public ProbeReport(
        ILocalizer stringLocalizer,
        IIndexService indexService,
        IOptions<GeneralAppSettings> appSettings)
    {
        StringLocalizer = stringLocalizer ?? throw new ArgumentNullException(nameof(stringLocalizer));
        IndexService = indexService ?? throw new ArgumentNullException(nameof(indexService));
        AppSettings = appSettings ?? throw new ArgumentNullException(nameof(appSettings));
    }

    public async Task Write(IXLWorkbook workbook, IInputNodeData nodeData, IReadOnlyList<ProbeDataRow> probeData, CancellationToken token)
    {
        var worksheet = workbook.AddWorksheet(StringLocalizer[LocalizationKey.FrameAnalysis_FFprobe]!);

        var fileInfo = await IndexService.GetFileInfo(nodeData, null, token).ConfigureAwait(false);
        // A null file info falls through to the table branch.
        if (fileInfo != null && fileInfo.IsAceFormat && fileInfo.SourceFilePath != fileInfo.OriginalFilePath)
        {            
            var unprocessedCell = worksheet.Range(worksheet.Cell(1, 1), worksheet.Cell(20, 10)).Merge();
            unprocessedCell.Value = StringLocalizer[LocalizationKey.FrameAnalysis_Aceformat_Unsupported];
            unprocessedCell.Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
            unprocessedCell.Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
            worksheet.Protect(XLSheetProtectionElements.None);
            return;
        }
        else
        {
            // These lambdas run as InsertTable enumerates the sequence, so the changes happen on
            // each row while the table is being built.
            var probeData2 = probeData.Select(x => { x.Hash = null; return x; });
            if (AppSettings.Value.CountFramesFromZero == false)
            {
                // With CountFramesFromZero false, frame 0 is shown as 1 and frame 41 as 42.
                probeData2 = probeData2.Select(x => { x.FrameNumber = x.FrameNumber + 1; return x; });
            }

            var tbl = worksheet.FirstCell().InsertTable(probeData2, DataTable, true);
            tbl.TrimEmpty().Localize<ProbeDataRow>(StringLocalizer).FitColumns();
        }

        // The unsupported-format branch returns before this, so its sheet has no frozen row.
        worksheet.SheetView.FreezeRows(1);
    }
}
