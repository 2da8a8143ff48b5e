using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Pipelines;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using INPUT.Lib.Extensions;
using INPUT.Lib.CalreroParser.Utilities;
using INPUT.Lib.CalreroParser.Parsers.FormatBuilder;

namespace INPUT.Lib.CalreroParser.Parsers.Qbx;

/// <summary>
/// Writes the carved payload of one stream to a temporary file and records where each frame starts
/// in it.
/// </summary>
internal abstract class QbxStreamBase
{
	protected abstract CalreroParsedSegmentType SegmentType { get; }
	protected abstract IEnumerable<ReadOnlyMemory<byte>> Carve(BigEndianReader reader, QBox box);

	public async Task<CalreroParsedSegment?> Carve(
		FileInfo file,
		IEnumerable<QBox> boxes,
		FormatCarvingOptions options,
		CancellationToken cancellationToken)
	{
		using var stream = file.OpenRead();
		using var reader = new BigEndianReader(stream, Encoding.ASCII, true);

		// Allocate a pipe to write into so we can write while reading.
		var pipe = new Pipe();
		var outputFile = options.TemporaryDirectory.NewRandomFile();
		var result = new CalreroParsedSegment()
		{
			FileLocation = outputFile.FullName,
			SegmentType = SegmentType
		};

		// Fire and forget to decouple producer/consumer.
		_ = Task.Run(async () =>
			{
				using var output = pipe.Writer.AsStream();

				try
				{
					long byteOffset = 0;
					foreach (var box in boxes)
					{
						cancellationToken.ThrowIfCancellationRequested();

						var payloadType = box.PayloadType;
						if (payloadType is QBoxPayloadType.PFrame or QBoxPayloadType.Frame)
						{
							// A frame is recorded before its bytes are written, so BytePosition is
							// its start in the output file.
							result.Frames.Add(new()
							{
								OriginalOffset = box.DataStart,
								BytePosition = byteOffset,
							});
						}

						foreach (var data in Carve(reader, box))
						{
							output.Write(data.Span);
							byteOffset += data.Length;
						}
					}
				}
				catch (Exception ex)
				{
					// Completing the Pipe with the exception means the reader sees the fault.
					await pipe.Writer.CompleteAsync(ex).ConfigureAwait(false);
				}
				finally
				{
					// CompleteAsync is idempotent; double-complete is safe.
					await pipe.Writer.CompleteAsync().ConfigureAwait(false);
				}
			},
			cancellationToken);

		// Start reading from the Pipe while the background task writes.
		using var pipeStream = pipe.Reader.AsStream();
		using var outputStream = outputFile.OpenWrite();
		// Any exception from the writer task surfaces here when the copy reads the faulted pipe.
		await pipeStream.CopyToAsync(outputStream, cancellationToken).ConfigureAwait(false);
		return result;
	}
}
