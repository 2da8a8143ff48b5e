/*
 * Produces the merged output file for a parse result. After validating the result, it leaves early
 * when there is nothing to merge or when an image segment can serve as the output. Otherwise it
 * asks the PTS injection service for a file and records that file's path as `MergedFile`.
 */
using Norderio.Ffmpeg;
using CommunityToolkit.Diagnostics;

namespace INPUT.Lib.CalreroParser;

public class MergeStreamsService : IMergeStreamsService
{
    private readonly IPtsInjectService ptsInjectService;

    public MergeStreamsService(IPtsInjectService ptsInjectionService)
    {
        ptsInjectService = ptsInjectionService;
    }

    /// <inheritdoc />
    public async Task MergeStreams(CalreroParseResult result, IProgress<ProcessingProgress> progress, CancellationToken cancellationToken)
    {
        // These checks throw before any segment is inspected.
        ArgumentNullException.ThrowIfNull(result);
        ArgumentException.ThrowIfNullOrWhiteSpace(result.OriginalFile);
        Guard.IsTrue(result.OriginalFileExists, "OriginalFileExists", $"{result.OriginalFile} does not exist.");

        if (result.ParsedSegments.Count == 0)
        {
            return;
        }

        // The first image segment's location is used as the merged file as it is, with no
        // injection.
        if (result.ParsedImageSegments is [var parsedFrameFile, ..])
        {
            result.MergedFile = parsedFrameFile.FileLocation;
            return;
        }

        // Segments that hold no frames at all leave `MergedFile` unchanged.
        if (!result.ParsedSegments.SelectMany(x => x.Frames).Any())
        {
            return;
        }

        using var scope = GlobalUsings.CctvActivity.StartActivity(nameof(MergeStreams));

        var fi = await ptsInjectService.InjectPts(result, progress, cancellationToken).ConfigureAwait(false);

        // A null result from injection leaves any earlier `MergedFile` value in place.
        if (fi is not null)
        {
            result.MergedFile = fi.FullName;
        }
    }
}
