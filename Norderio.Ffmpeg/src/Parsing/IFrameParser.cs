/*
 * Sets the contract for a frame parser that disposes its resources. SendPacket feeds packets in,
 * ReadAllAsync yields FrameRef results as an async stream, and Complete ends input. Each takes a
 * cancellation token.
 */
using System.Threading.Channels;
using Norderio.Ffmpeg.Codec;
using Norderio.Ffmpeg.Format;
using Norderio.Ffmpeg.Util;
using Microsoft.Extensions.Logging;

namespace Norderio.Ffmpeg.Parsing;

public interface IFrameParser : IDisposable
{
	ValueTask Complete(CancellationToken token);
	IAsyncEnumerable<FrameRef> ReadAllAsync(CancellationToken token);
	ValueTask SendPacket(Packet packet, CancellationToken token);
}
