/*
 * Contract that probes a file in a given format synchronously, reports integer progress and
 * returns a read-only list of probe data rows.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace INPUT.Excel.FrameReporting;

public interface IProbeDataProvider
{
    IReadOnlyList<ProbeDataRow> Probe(FileInfo fileInfo, string format, IProgress<int> progress, CancellationToken token);
}
