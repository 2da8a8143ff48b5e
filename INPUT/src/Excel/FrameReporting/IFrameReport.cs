/*
 * Contract that writes one node's data and its probe data rows into a ClosedXML workbook,
 * asynchronously and under a cancellation token.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ClosedXML.Excel;
using INPUT.Lib.Arguments.Interfaces;

namespace INPUT.Excel.FrameReporting;

public interface IFrameReport
{
    Task Write(IXLWorkbook workbook, IInputNodeData nodeData, IReadOnlyList<ProbeDataRow> probeData, CancellationToken token);
}
