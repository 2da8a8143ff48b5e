/*
 * Adds logs from a stream, an error report and a screenshot to a zip archive. It also exposes a
 * truncate step that takes a save path and an entry name.
 */
using System.IO;
using System.IO.Compression;
using System.Threading.Tasks;

namespace INPUT.Services.Support;

public interface IFeedbackDataProvider
{
    Task<string> AddLogs(ZipArchive archive, Stream stream);

    Task AddReport(ZipArchive archive, string errorReport);

    Task AddScreenshot(ZipArchive archive);

    void Truncate(string savePath, string removeEntry);
}
