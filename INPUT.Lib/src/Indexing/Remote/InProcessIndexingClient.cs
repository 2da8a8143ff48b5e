/*
 * Serves index frames for a media file in-process. Each call builds an index over the file with
 * the injected ffmpeg service and re-yields its frames as an async stream. GetAllStreamFrames
 * covers the whole file, and GetStreamFrames covers a requested range.
 */
using System.Runtime.CompilerServices;

using Microsoft.Extensions.Logging;

namespace INPUT.Lib.Indexing.Remote;

public class InProcessIndexingClient : IIndexingClient
{
	/// <summary>
	/// Both arguments must be non-null, ffmpegService included, or construction throws
	/// ArgumentNullException.
	/// </summary>
	public InProcessIndexingClient(ILogger<InProcessIndexingClient> logger, IManagedFfmpegService? ffmpegService)
	{
		Logger = logger ?? throw new ArgumentNullException(nameof(logger));
		FfmpegService = ffmpegService ?? throw new ArgumentNullException(nameof(ffmpegService));
	}

	private ILogger<InProcessIndexingClient> Logger { get; }
	private IManagedFfmpegService FfmpegService { get; }

	public async IAsyncEnumerable<IndexFrame> GetAllStreamFrames(IndexRequest request, [EnumeratorCancellation] CancellationToken token)
	{
		ArgumentNullException.ThrowIfNull(request, nameof(request));
		Logger.LogDebug("Received indexing request for {filePath}", request.FilePath);

		var index = new FullIndex(request.FilePath, request.CodecName, FfmpegService);
		var counter = 0;
		await foreach (var frame in index.ConfigureAwait(false))
		{
			// The post-increment means the check sees 0, 10000, 20000 and so on, so the first
			// frame and every 10000th after it are logged.
			if (counter++ % 10000 == 0)
			{
				Logger.LogDebug("Sent frame {pictureNumber}", frame.PictureNumber);
			}

			yield return frame;
		}
		Logger.LogDebug("Done returning frames for {filePath}", request.FilePath);
	}

	public async IAsyncEnumerable<IndexFrame> GetStreamFrames(FrameRangeRequest request, [EnumeratorCancellation] CancellationToken token)
	{
		// Because it is declared with using inside the iterator, the index is disposed when
		// enumeration finishes or the caller disposes the enumerator early.
		using var index = new FrameRangeIndex(request.FilePath, request.CodecName, request.StreamIndex, x => Logger.LogTrace("{Message}", x), FfmpegService);
		
		var returnedCounter = 0;
		foreach (var frame in await index.GetFrames(request, request.Range, token).ConfigureAwait(false))
		{
			// An empty sentinel frame ends the results, and nothing after it is returned.
			if (frame.IsEmpty)
				break;

			returnedCounter++;
			yield return frame;
		}

		Logger.LogTrace("Completed after returning {counter} frame(s)", returnedCounter);
	}

	private void LogTrace(string x) => Logger.LogTrace("{Message}", x);
}
