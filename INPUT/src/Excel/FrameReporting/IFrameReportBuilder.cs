/*
 * Contract for exporting the analysis of several input nodes; CanExport lets a caller test a set
 * of nodes before calling ExportAnalysis.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using INPUT.Lib.Arguments.Interfaces;

namespace INPUT.Excel.FrameReporting;

public interface IFrameReportBuilder
{
    Task ExportAnalysis(IReadOnlyList<IInputNodeData> nodes, CancellationToken token);

    bool CanExport(IEnumerable<IInputNodeData> nodes);
}
