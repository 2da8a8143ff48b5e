/*
 * Runs asynchronous work inside a newly created random subdirectory of the temp file manager's
 * temp directory, then deletes that subdirectory and its contents unless asked to keep it.
 */
using INPUT.Lib.FileList;
using Microsoft.Extensions.Logging;
using System;
using System.IO;
using System.Threading.Tasks;

namespace INPUT.Lib.Extensions;

public static class TempFileManagerMixins
{
    public static async Task<T> DoInTempDirectory<T>(this ITempFileManager tempFileManager, Func<DirectoryInfo, Task<T>> tempDirectoryWork, ILogger logger, bool preserveDirectory = false)
    {
        var tempDir = new DirectoryInfo(tempFileManager.GetTempDirectory()).NewRandomDirectory();

        try
        {
            return await tempDirectoryWork(tempDir).ConfigureAwait(false);
        }
        catch (OperationCanceledException)
        {
            throw;
        }
        catch (Exception ex)
        {
            logger.LogError(ex, "Error performing operation in temp directory");
            throw;
        }
        finally
        {
            // The finally block runs on success, failure and cancellation, so the directory is
            // removed in all three cases unless preserveDirectory is set.
            if (!preserveDirectory)
            {
                tempDir.Delete(recursive: true);
            }
        }
    }

    public static async Task DoInTempDirectory(this ITempFileManager tempFileManager, Func<DirectoryInfo, Task> tempDirectoryWork, ILogger logger)
    {
        // Wraps the work to return null so the generic overload can be reused; this form always
        // deletes the directory.
        await tempFileManager.DoInTempDirectory(async x =>
        {
            await tempDirectoryWork(x).ConfigureAwait(false);
            return (object?)null;
        }, logger).ConfigureAwait(false);
    }
}
