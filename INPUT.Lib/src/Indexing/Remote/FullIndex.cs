/*
 * Streams every parsed frame of a file as an IndexFrame in parse order, loading a new ffmpeg
 * context for stream index 0 on each enumeration. It yields nothing when loading returns null.
 */
using INPUT.Lib.Ffmpeg;
using Norderio.Ffmpeg.Parsing;
namespace INPUT.Lib.Indexing.Remote;

internal class FullIndex : IAsyncEnumerable<IndexFrame>
{
    private readonly string _VideoFilePath;
    private readonly string? _Format;
    private readonly IManagedFfmpegService _FfmpegService;

    internal FullIndex(string videoFilePath, string? format, IManagedFfmpegService ffmpegService)
    {
        this._FfmpegService = ffmpegService ?? throw new ArgumentNullException(nameof(ffmpegService));

        _VideoFilePath = videoFilePath;
        _Format = format;
    }

    public async IAsyncEnumerator<IndexFrame> GetAsyncEnumerator(CancellationToken token)
    {
        IFfmpegContext? context = _FfmpegService.LoadFile(_VideoFilePath, _Format, 0);

        try
        {
            if (context is null)
                yield break;

            bool treatUnknownAsKeyFrame = context.TreatUnknownFramesAsKeyFrames();

            await foreach (FrameRef packet in _FfmpegService.ParseAsync(context, token).ConfigureAwait(false))
                yield return IndexFrame.FromFrameRef(packet, treatUnknownAsKeyFrame);
        }
        finally
        {
            // Runs when the enumerator is disposed, whether enumeration finished, stopped early or
            // threw, so each enumeration releases its own context.
            context?.Dispose();
        }
    }
}
