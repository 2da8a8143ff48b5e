/*
 * Probes a media file in the named input format, then corrects row durations from the opened
 * format context; a missing file or invalid data yields an empty list.
 */
using System.IO;
using Norderio.Ffmpeg.Format;

using Microsoft.Extensions.Logging;

namespace INPUT.Excel.FrameReporting;

public class ProbeDataProvider : IProbeDataProvider
{
    private ILogger<ProbeDataProvider> Logger { get; }

    public ProbeDataProvider(ILogger<ProbeDataProvider> logger)
    {
        Logger = logger ?? throw new ArgumentNullException(nameof(logger));
    }

    public IReadOnlyList<ProbeDataRow> Probe(FileInfo fileInfo, string format, IProgress<int>? progress, CancellationToken token)
    {
        if (!fileInfo.Exists)
        {
            return Array.Empty<ProbeDataRow>();
        }

        try
        {
            using var ctx = new FormatContext((InputFormat)format, fileInfo);
            // TakeWhile stops reading rows once cancellation is requested.
            var rows = ProbeExec.Probe(ctx, Logger, progress, token)
                .TakeWhile(x => !token.IsCancellationRequested)
                .ToList();

            ProbeExec.FixupDurations(rows, ctx);

            // Cancellation, once seen, throws here, so a truncated list is never returned.
            token.ThrowIfCancellationRequested();

            return rows;
        }
        catch (InvalidDataException)
        {
            // Invalid data counts as no rows.
            return Array.Empty<ProbeDataRow>();
        }
    }
}
