/*
 * Groups a camera/microphone project file with the .blk block files that its offline sources point
 * to, so that they are handled as one opaque Blk aggregate. A directory is reported whole when
 * BlkParser finds project files in it. A single project file is reported only when EnumerateBlocks
 * finds at least one block for it. EnumerateBlocks loads the project and maps each offline source
 * to a camera (main stream) or a microphone (auxiliary stream). It then resolves the source's bank
 * directory under the sibling Data folder, picks one table/column folder from a bank that has
 * tables, and yields that folder's .blk files in path order.
 */
using INPUT.Lib.Models;
using INPUT.Lib.NodeData;
using INPUT.Lib.CalreroParser.Parsers.Blk.Models;

namespace INPUT.Lib.CalreroParser.Parsers.Blk;

public class BlkAggregate: IAggregateFormat, IBlkAggregate
{
    /// <summary>
    /// Yields at most one result, which is the directory itself with an empty list, and yields
    /// nothing when no project files are found.
    /// </summary>
    public IEnumerable<AggregatedFileInfo> Aggregate(DirectoryInfo directory)
    {
        if (BlkParser.GetBlkProjectFileScpFiles(directory).Any())
        {
            yield return new AggregatedFileInfo(directory.FullName, AggregateMediaType.Blk, []) { IsOpaqueFormat = true };
        }
    }

    public AggregatedFileInfo? Aggregate(FileInfo file)
    {
        // The list is materialized so the count can be checked; a project without any block files
        // is not claimed by this format.
        List<RelatedPath> allFiles = EnumerateBlocks(file).ToList();
        if (allFiles.Count == 0)
            return null;

        // The project file goes first, and the blocks after it keep the order EnumerateBlocks gave
        // them.
        allFiles.Insert(0, new RelatedPath(file.FullName));

        return new AggregatedFileInfo(file.FullName, AggregateMediaType.Blk, [])
        {
            IsOpaqueFormat = true,
            AggregatedFilePaths = allFiles,
        };
    }

    /// <summary>
    /// A missing directory counts as not holding a certificate, so such a table/column pair stays
    /// eligible.
    /// </summary>
    private static bool IsCertificateDirectory(DirectoryInfo directory)
    {
        if (!directory.Exists)
            return false;

        return directory.EnumerateFiles().Any(f => string.Equals(f.Name, "Public Key Certificate.xml", StringComparison.OrdinalIgnoreCase));
    }

    /// <summary>
    /// Both paths are fully resolved first, so '..' segments collapse: with base /p/Data,
    /// /p/Data/A/B gives A/B and passes, while /p/Data/../X gives ../X and fails. A rooted result,
    /// such as a path on another drive, also fails, and the base itself gives '.' and passes.
    /// </summary>
    private static bool IsWithinDirectory(string path, string baseDirectory)
    {
        string relative = Path.GetRelativePath(Path.GetFullPath(baseDirectory), Path.GetFullPath(path));
        return !Path.IsPathRooted(relative)
            && relative != ".."
            && !relative.StartsWith(".." + Path.DirectorySeparatorChar, StringComparison.Ordinal)
            && !relative.StartsWith(".." + Path.AltDirectorySeparatorChar, StringComparison.Ordinal);
    }

    // returns the block files of every offline source, taken from the first bank file that holds tables
    public IEnumerable<RelatedPath> EnumerateBlocks(FileInfo inputFile)
    {
        ProjectFile project = ProjectFile.Load(inputFile);

        if(project.OfflineSources.Count == 0)
        {
            // Not even an offline source or "archive"
            yield break;
        }

        foreach (OfflineSourceInfo offlineSourceInfo in project.OfflineSources)
        {
            // channelName is used only as the fallback label when neither a camera nor a
            // microphone name is found.
            string channelName = offlineSourceInfo.SourceId;
            string streamType = string.Empty;
            bool isMainStream = true;

            // offlinecameras and offlinemicrophones may share same bank paths
            OfflineCameraInfo? cameraInfo = project.Cameras.FirstOrDefault(x => x.SourceId == offlineSourceInfo.SourceId);
            if (cameraInfo is not null)
            {
                streamType = cameraInfo.Name;
            }
            else
            {
                // This is checked only when no camera matches, so a camera wins if both share the
                // source id; a microphone match marks the stream as auxiliary.
                OfflineMicrophoneInfo? microPhoneInfo = project.Microphones.FirstOrDefault(x => x.SourceId == offlineSourceInfo.SourceId);
                if (microPhoneInfo is not null)
                {
                    isMainStream = false;
                    streamType = microPhoneInfo.Name;
                }
            }

            if (string.IsNullOrEmpty(streamType))
            {
                streamType = channelName;
            }

            string dataDirectory = Path.Combine(inputFile.Directory?.FullName, "Data");
            // Bank paths are stored with backslashes and are rebased onto the platform separator
            // before joining.
            string bankFileDirectory = Path.Combine(dataDirectory, offlineSourceInfo.BankPath?.Replace('\\', Path.DirectorySeparatorChar));
            // A source whose bank path resolves outside Data is skipped rather than failing the
            // whole enumeration.
            if (!IsWithinDirectory(bankFileDirectory, dataDirectory))
            {
                continue;
            }
            IEnumerable<FileInfo> bankFilesBaseInfos = Directory.EnumerateFiles(bankFileDirectory).OrderBy(x => x).Select(filePath => new FileInfo(filePath));

            (FileInfo bankFileInfo, Bank bank) = bankFilesBaseInfos.Select(x => (x, Bank.Load(x))).FirstOrDefault(x => x.Item2.Tables is { Count: > 0 });

            if (bank is null)
            {
                continue;
            }

            (string tableName, string columnName) = bank.Tables?
                .Where(t => t.Name is not null)
                .SelectMany(t => t.Columns.Where(c => c.Begintime != null && c.Metadatafirstrecord != null)
                                          .Select(c => (t.Name, c.Name)))
                .FirstOrDefault(n => !IsCertificateDirectory(new DirectoryInfo(Path.Combine(bankFileInfo.Directory?.FullName, n.Item1, n.Item2)))) ?? default;


            if (tableName == null && columnName == null)
            {
                continue;
            }

            string? bankDirectory = bankFileInfo?.Directory?.FullName;
            string scpBankPath = Path.Combine(bankDirectory, tableName, columnName);
            // This guards against table or column names that climb out of the bank directory.
            if (!IsWithinDirectory(scpBankPath, bankDirectory!))
            {
                continue;
            }

            // Only .blk files directly in the column folder are yielded, sorted by full path so
            // that the block order is stable.
            foreach (string scpFile in Directory.EnumerateFiles(scpBankPath, "*.blk").OrderBy(x => x))
            {
                yield return new RelatedPath(scpFile) { Channel = streamType, StreamType = isMainStream ? StreamTypes.Main : StreamTypes.Auxiliary };
            }
        }
    }
}
