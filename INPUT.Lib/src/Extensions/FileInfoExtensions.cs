/*
 * Computes file digests and does basic file handling through extension methods: combined SHA-256
 * and MD5 hashing, joining files into a temporary file through a pipe, loading a file into memory,
 * finding a sibling file by extension, and renaming a file in place. The hashing reads the file
 * once on a worker thread and feeds each chunk to both algorithms. In concatenation, a producer
 * and a consumer share one Pipe and run concurrently. The producer must complete the writer before
 * the copy to disk can finish.
 */
using System.IO.Pipelines;
using System.Security.Cryptography;
using CommunityToolkit.HighPerformance.Buffers;
using INPUT.Lib.Models;
using INPUT.Lib.Utilities;
using Stream = System.IO.Stream;

namespace INPUT.Lib.Extensions;

public static class FileInfoExtensions
{
    public static async Task<FileHashes> CalculateHashes(this FileInfo file, CancellationToken token)
    {
        // A missing file yields a FileHashes with no values set, not an exception.
        if (!file.Exists)
        {
            return new FileHashes();
        }

        // The reads and hashing are synchronous, so Task.Run moves them off the caller's thread.
        return await Task.Run(
                () =>
                {
                    try
                    {
                        using Stream stream = file.OpenRead();
                        using SHA256 sha256 = SHA256.Create();
                        using MD5 md5 = MD5.Create();
                        using SpanOwner<byte> spanOwner = SpanOwner<byte>.Allocate(4096);

                        // TransformBlock needs a byte[], so the pooled array behind the span is
                        // used. Bytes that Read writes into the span land in this array.
                        ArraySegment<byte> rented = spanOwner.DangerousGetArray();
                        byte[]? buffer = rented.Array;

                        /* Initialize the hash object */
                        sha256.Initialize();
                        md5.Initialize();

                        int bytesRead;
                        // Example: for a 10000-byte file, reads of 4096 and 4096 reach position
                        // 8192. The final read of 1808 reaches position 10000, so that chunk goes
                        // to TransformFinalBlock.
                        while ((bytesRead = stream.Read(spanOwner.Span)) > 0)
                        {
                            // A cancellation exception is not an IOException, so it escapes the
                            // catch below and faults the task.
                            token.ThrowIfCancellationRequested();

                            if (stream.Position == stream.Length)
                            {
                                sha256.TransformFinalBlock(buffer, 0, bytesRead);
                                md5.TransformFinalBlock(buffer, 0, bytesRead);
                                break;
                            }

                            sha256.TransformBlock(buffer, 0, bytesRead, null, 0);
                            md5.TransformBlock(buffer, 0, bytesRead, null, 0);
                        }

                        token.ThrowIfCancellationRequested();

                        return new FileHashes
                        {
                            Sha256 = sha256.ToHexString(),
                            Md5 = md5.ToHexString()
                        };
                    }
                    catch (IOException)
                    {
                        // Read failures are reported on the console, and the caller gets empty
                        // hashes instead of an error.
                        Console.WriteLine("Unable to calculate hashes for " + file.FullName);
                        return new FileHashes();
                    }
                })
            .ConfigureAwait(false);
    }

    /// <summary>
    /// Reads the digest left by TransformFinalBlock and returns it as lowercase hex.
    /// </summary>
    private static string ToHexString(
        this HashAlgorithm algorithm) =>
        algorithm.Hash.AsSpan().ToHexString().ToLowerInvariant();

    public static async Task<FileInfo> Concatenate(
        this IEnumerable<FileInfo> files,
        CancellationToken cancellationToken
    )
    {
        // WriteToPipe fills the pipe while CopyToAsync drains it into the temporary file at the
        // same time.
        Pipe pipe = new Pipe();
        FileInfo outputFile = new FileInfo(Path.GetTempFileName());
        using Stream combined = outputFile.Create();
        await Task
            .WhenAll(
                WriteToPipe(pipe.Writer, files, cancellationToken),
                pipe.Reader.CopyToAsync(combined, cancellationToken)
            ).ConfigureAwait(false);

        return outputFile;
    }

    /// <summary>
    /// Streams each existing file into the pipe in enumeration order and skips missing files.
    /// Completing the writer tells the reader that no more data is coming.
    /// </summary>
    internal static async Task WriteToPipe(
        PipeWriter writer,
        IEnumerable<FileInfo> files,
        CancellationToken cancellationToken
    )
    {
        try
        {
            foreach (FileInfo file in files)
            {
                if (file.Exists)
                {
                    using Stream stream = file.OpenRead();
                    await stream.CopyToAsync(writer, cancellationToken).ConfigureAwait(false);
                }
            }

            await writer.CompleteAsync().ConfigureAwait(false);
        }
        catch (Exception e)
        {
            // Completing with the exception makes the reader's copy fail too, so Task.WhenAll in
            // Concatenate does not wait forever.
            await writer.CompleteAsync(e).ConfigureAwait(false);
            throw;
        }
    }

    public static async Task<Stream> ToMemory(this FileInfo file, CancellationToken cancellationToken)
    {
        CommunityToolkit.Diagnostics.Guard.IsNotNull(file);

        MemoryStream result = new MemoryStream();
        using (Stream input = file.OpenRead())
        {
            await input.CopyToAsync(result, cancellationToken).ConfigureAwait(false);
            // The position is rewound so the caller reads from the first byte. The caller owns the
            // returned stream.
            result.Position = 0;
            return result;
        }
    }

    public static FileInfo? WithExtension(this FileInfo file, string extension)
    {
        // Example: for "clip.mp4" and extension "srt", the name becomes "clip.srt".
        string baseName = Path.ChangeExtension(file.Name, extension);
        DirectoryInfo? directory = file.Directory;
        // A file with no parent directory gives null instead of a search.
        if (directory == null) return null;
        return directory.Search(baseName, false).FirstOrDefault();
    }

        /// <summary>
        /// Renames the file represented by the <see cref="FileInfo"/> object to the specified new name.
        /// </summary>
        /// <param name="fileInfo">The <see cref="FileInfo"/> object representing the file to be renamed.</param>
        /// <param name="newName">The new name for the file.</param>
        /// <returns>A new <see cref="FileInfo"/> object representing the renamed file.</returns>
        public static FileInfo Rename(
            this FileInfo fileInfo, string newName)
        {
            // The new name is placed in the file's current directory, so only the name changes.
            newName = Path.Combine(fileInfo.DirectoryName, newName);
            fileInfo.MoveTo(newName);
            return new FileInfo(newName);
        }
}
