/*
 * Returns a file's MD5 digest as lowercase hex, either synchronously or asynchronously. Every
 * async overload fills in a null progress reporter or byte limit and calls the four-argument form.
 * That form streams the file through ComputeHashStringAsync.
 */
using System.Security.Cryptography;
using INPUT.Lib.Utilities;

namespace INPUT.Lib.Extensions;

public static class MD5HashMixins
{
    public static string ComputeMD5Hash(this FileInfo fileInfo)
    {
        ArgumentNullException.ThrowIfNull(fileInfo);
        // A missing file gives an empty string instead of an exception.
        if (!fileInfo.Exists) return "";
        using MD5 md5 = MD5.Create();
        using FileStream fileStream = fileInfo.OpenRead();
        // Reads and hashes the whole file on the calling thread.
        return md5.ComputeHash(fileStream)
                  .AsSpan()
                  .ToHexString()
                  .ToLowerInvariant();
    }
    public static async Task<string> ComputeMD5HashAsync(this FileInfo fileInfo, CancellationToken token)
    {
        return await fileInfo.ComputeMD5HashAsync(null, null, token).ConfigureAwait(false);
    }

    public static async Task<string> ComputeMD5HashAsync(this FileInfo fileInfo
        , IProgress<ProcessingProgress>? progress, CancellationToken token)
    {
        return await fileInfo.ComputeMD5HashAsync(progress, null, token).ConfigureAwait(false);
    }

    public static async Task<string> ComputeMD5HashAsync(this FileInfo fileInfo, long? byteLimit
        , CancellationToken token)
    {
        return await fileInfo.ComputeMD5HashAsync(null, byteLimit, token).ConfigureAwait(false);
    }

    public static async Task<string> ComputeMD5HashAsync(
        this FileInfo fileInfo,
        IProgress<ProcessingProgress>? progress, long? byteLimit,
        CancellationToken token)
    {
        ArgumentNullException.ThrowIfNull(fileInfo);
        // As in the synchronous version, a missing file returns an empty string.
        if (!fileInfo.Exists) return "";
        using MD5 md5 = MD5.Create();
        {
            using FileStream fileStream = fileInfo.OpenRead();
            // With a byteLimit, the result is the MD5 of only the first byteLimit bytes, not of
            // the whole file.
            return await md5.ComputeHashStringAsync(fileStream, progress, byteLimit, token).ConfigureAwait(false);
        }
    }
}
