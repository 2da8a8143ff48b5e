/*
 * Hashes a stream by running a writer that copies it into a Pipe while the algorithm reads the
 * pipe's other end as a stream. The result is returned as lowercase hex. The writer stops at a
 * byte limit when one is given, reports progress after each chunk, and passes any failure to the
 * reader through the pipe.
 */
using System.IO.Pipelines;
using System.Security.Cryptography;
using CommunityToolkit.Diagnostics;
using INPUT.Lib.Utilities;

namespace INPUT.Lib.Extensions;

public static class HashAlgorithmExtensions
{
    public static async Task<string> ComputeHashStringAsync(
        this HashAlgorithm algorithm, Stream input, CancellationToken token)
    {
        // Hashes the whole stream and reports no progress.
        return await algorithm.ComputeHashStringAsync(input, null, null, token).ConfigureAwait(false);
    }

    public static async Task<string> ComputeHashStringAsync(
        this HashAlgorithm algorithm, Stream input, IProgress<ProcessingProgress>? progress, long? byteLimit,
        CancellationToken token)
    {
        Pipe pipe = new Pipe();


        // The writer is started and not awaited. The hash below consumes its output as it arrives.
        Task
            .Run(() => WriteAsync(input, pipe.Writer, byteLimit, progress, token), token);


        using Stream reader = pipe.Reader.AsStream();
        // Reading ends when the writer completes. A failure passed to Complete(e) surfaces here as
        // an exception.
        Memory<byte> hash = await algorithm.ComputeHashAsync(reader, token).ConfigureAwait(false);
        return hash.Span.ToHexString().ToLowerInvariant();
    }

    /// <summary>
    /// This is async void, so the caller cannot await it. Errors reach the reader only through
    /// Complete(e), and every exception is passed to the pipe.
    /// </summary>
    internal static async void WriteAsync(
        Stream input,
        PipeWriter writer,
        long? byteLimit,
        IProgress<ProcessingProgress>? progress,
        CancellationToken token)
    {
        try
        {
            // The limit is compared against the stream's position. Example: a limit of 1000000 on
            // a 300-byte stream gives 300, and a null limit gives the full length.
            long length = Math.Min(byteLimit ?? input.Length, input.Length);
            ProcessingProgress progressUpdate = new ProcessingProgress(
                new Dictionary<FileSystemInfo, double?>
                {
                    { new FileInfo("file hash"), 0.5 }
                });

            while (input.Position < length)
            {
                token.ThrowIfCancellationRequested();
                // Chunks are at most 4096 bytes and shrink near the end. For example, a length of
                // 10000 at position 8192 leaves 1808.
                int bytesRead = (int)Math.Min(length - input.Position, 4096);
                // GetMemory may return more than requested, so the read below is sliced to the
                // chunk size.
                Memory<byte> memory = writer.GetMemory(bytesRead);

                memory = memory[..input.Read(memory[..bytesRead].Span)];
                writer.Advance(memory.Length);
                // Flushing hands the chunk to the reader and waits when the pipe is full.
                await writer.FlushAsync(token).ConfigureAwait(false);
                progress?.Report(progressUpdate);
            }

            writer.Complete();
        }
        catch (OperationCanceledException e)
        {
            writer.Complete(e);
        }
        catch (Exception e)
        {
            writer.Complete(e);
        }
    }
}
