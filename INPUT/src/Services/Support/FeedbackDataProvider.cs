using INPUT.Interfaces;
using INPUT.Lib.Services;
using INPUT.Lib.Utilities;
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading.Tasks;

namespace INPUT.Services.Support;

/// <summary>
/// Provides functionality to aggregate feedback, logs, and related data into a compressed archive for upload or
/// transmission.
/// </summary>
public class FeedbackDataProvider : IFeedbackDataProvider
{
    private readonly IDispatcher _Dispatcher;

    public FeedbackDataProvider(IDispatcher dispatcher)
    {
        _Dispatcher = dispatcher ?? throw new ArgumentNullException(nameof(dispatcher));
    }

    /// <summary>
    /// Asynchronously adds an error report to the specified zip archive as a text entry.
    /// </summary>
    /// <remarks>If the provided error report is null, empty, or consists only of white-space characters,
    /// only the assembly title and version will be written to the archive entry.</remarks>
    /// <param name="archive">The zip archive to which the error report entry will be added. Cannot be null.</param>
    /// <param name="errorReport">The error report content to include in the archive. If null or white space, only the assembly title and version will be
    /// added.</param>
    public async Task AddReport(ZipArchive archive, string errorReport)
    {
        ArgumentNullException.ThrowIfNull(archive);
        using var stream = archive.CreateEntry(".json").Open();
        {
            // Disposing the writer also closes the entry stream, so nothing more can be written to
            // this entry after this block.
            using var writer = new StreamWriter(stream);
            {
                var assemblyVersion = AssemblyEx.GetAssemblyVersion();
                await writer.WriteLineAsync($"{AssemblyEx.GetAssemblyTitle()} - Ver.{assemblyVersion}");

                // Returning early still disposes the writer, so the title line is flushed into the
                // entry even when there is no report.
                if (string.IsNullOrWhiteSpace(errorReport))
                    return;

                await writer.WriteLineAsync(errorReport);
            }
        }
    }

    /// <summary>
    /// Asynchronously adds the most recent log files from the logs directory to the specified ZIP archive, subject
    /// to a total size limit.
    /// </summary>
    /// <remarks>Log files are added from newest to oldest. After each file the length of the underlying stream is
    /// checked; once it exceeds 20,000,000 bytes (the newest file is always kept), no further files are added.</remarks>
    /// <param name="archive">The ZIP archive to which log files will be added. Cannot be null.</param>
    /// <param name="stream">The stream that backs the archive, used to measure its size. Cannot be null.</param>
    /// <returns>A task that represents the asynchronous operation. The task result contains the name of the log file
    /// whose addition pushed the archive over the size limit, or an empty string if all files fit.</returns>
    public async Task<string> AddLogs(ZipArchive archive, Stream stream)
    {
        ArgumentNullException.ThrowIfNull(stream);
        ArgumentNullException.ThrowIfNull(archive);

        var logsDirectory = PathManager.LogsDirectoryPath;
        if (!Directory.Exists(logsDirectory))
            return string.Empty;

        // Track the log file that pushed the archive over the size limit
        string oldestExcluded = null;
        // This exempts the newest log from the limit, so at least one log is always included even
        // if it alone exceeds 20,000,000 bytes.
        bool isFirstFile = true;

        // Sort files by last write time, descending
        foreach (var file in Directory.EnumerateFiles(logsDirectory, "*.log").OrderByDescending(File.GetLastWriteTime))
        {
            var fileName = Path.GetFileName(file);
            var entry = archive.CreateEntry(fileName);
            // FileShare.ReadWrite lets a log be read while another handle still has it open for
            // writing.
            using (var entryStream = entry.Open())
            using (var fileStream = File.Open(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                await fileStream.CopyToAsync(entryStream);
            }

            // Check if adding this file exceeds the size limit
            if (stream.Length > 20000000L && !isFirstFile)
            {
                oldestExcluded = fileName;
                break;
            }

            isFirstFile = false;
        }

        return oldestExcluded ?? string.Empty;
    }

    /// <summary>
    /// Truncates (deletes) the specified entry from a ZIP archive located at the given file path.
    /// </summary>
    /// <param name="savePath">The file system path to the ZIP archive.</param>
    /// <param name="removeEntry">The name of the entry to remove from the ZIP archive. If null or empty, nothing is removed.</param>
    public void Truncate(string savePath, string removeEntry)
    {
        if (removeEntry == null || string.IsNullOrEmpty(removeEntry))
            return;

        if (File.Exists(savePath) == false)
            return;

        // Open the existing archive
        using var file = File.Open(savePath, FileMode.Open);
        // In Update mode the deletion is written to disk only when the archive is disposed. The
        // using declarations dispose the archive before the file stream.
        using var archive = new ZipArchive(file, ZipArchiveMode.Update);

        // Attempt to find the entry
        var entry = archive.GetEntry(removeEntry);
        // An entry name that is not found leaves the archive unchanged, although it is still
        // opened and rewritten on dispose.
        if (entry == null) return;

        // If found, delete it and save changes
        entry.Delete();
    }

    public async Task AddScreenshot(ZipArchive archive)
    {
        ArgumentNullException.ThrowIfNull(archive);
        using var imageStream = new MemoryStream();

        await _Dispatcher.InvokeAsync(() =>
        {
        }).ConfigureAwait(false);

        // This rewinds the buffer so the copy starts from the first byte written.
        imageStream.Position = 0;

        using var entryStream = archive.CreateEntry(".jpeg").Open();
        await imageStream.CopyToAsync(entryStream);
    }
}
