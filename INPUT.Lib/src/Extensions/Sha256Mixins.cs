/*
 * Computes the SHA-256 hash of a file's contents and returns it as a hex string, either
 * synchronously or asynchronously. The two shorter async overloads only fill in null progress or a
 * null byte limit and defer to the four-argument overload. Each entry point opens the file itself
 * and disposes both the stream and the hash object before returning.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;
using INPUT.Lib.Utilities;

namespace INPUT.Lib.Extensions;

public static class Sha256Mixins
{
    public static string ComputeSha256Hash(this FileInfo fileInfo)
    {
        ArgumentNullException.ThrowIfNull(fileInfo);

        // A missing file returns an empty string instead of throwing, so callers must test for it
        // rather than catch an exception.
        if (!fileInfo.Exists)
        {
            return "";
        }

        using Stream file = fileInfo.OpenRead();
        using SHA256 sha256 = SHA256.Create();

        return sha256.ComputeHash(file).AsSpan().ToHexString();
    }

    public static async Task<string> ComputeSha256HashAsync(this FileInfo fileInfo, CancellationToken token)
    {
       // Passing null for both progress and byte limit routes every call through the full
       // overload.
       return await fileInfo.ComputeSha256HashAsync(null, null, token).ConfigureAwait(false);
    }

    public static async Task<string> ComputeSha256HashAsync(this FileInfo fileInfo, long? byteLimit,
        CancellationToken token)
    {
        return await fileInfo.ComputeSha256HashAsync(null, byteLimit, token).ConfigureAwait(false);
    }

    public static async Task<string> ComputeSha256HashAsync(
        this FileInfo fileInfo,
        IProgress<ProcessingProgress>? progress,
        long? byteLimit,
        CancellationToken token)
    {
        ArgumentNullException.ThrowIfNull(fileInfo);

        if (!fileInfo.Exists)
        {
            return "";
        }

        using SHA256 sha256 = SHA256.Create();
        using Stream input = fileInfo.OpenRead();

        // The open stream, optional progress reporter, byte limit and cancellation token all go to
        // ComputeHashStringAsync.
        return await sha256.ComputeHashStringAsync(input, progress, byteLimit, token)
            .ConfigureAwait(false);
    }
}
