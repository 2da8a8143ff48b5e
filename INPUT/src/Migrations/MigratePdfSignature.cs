/*
 * Rewrites the stored PDF report signature through ToRtf as migration version 6, running the
 * options update on the thread pool.
 */
using INPUT.Pdf;
using INPUT.Properties;
using INPUT.Services;

namespace INPUT.Migrations;

public record MigratePdfSignature(IWriteableOptions<PdfReportOptions> Options) : IMigration<object>
{
    public int Version => 6;

    public async Task Run(object item) =>
        await Task.Run(() => Options.Update(o =>
            o.Signature = o.Signature.ToRtf()))
            .ConfigureAwait(false);
}
