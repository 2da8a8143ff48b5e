/*
 * Finds files with identical content under an input folder and copies one file per distinct
 * content into an output folder, along with two tab-separated logs. The user picks both folders
 * through the browse commands, and the remove command stays enabled only while CanExecute accepts
 * that pair. Running it clears the output folder and hashes every file under the input tree with
 * MD5. It then groups the files by hash, copies the first file of each group and records the other
 * members as duplicates. Progress counts finished groups, and OutputDirectory is cleared
 * afterwards, so the output folder must be chosen again before another run.
 */
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using CommunityToolkit.Mvvm;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Extensions.Logging;
using INPUT.Interfaces;
using INPUT.Lib.Extensions;
using INPUT.Lib.Utilities;

namespace INPUT.ViewModels.Tabs.Tools;

[Description("DuplicateFileDetection")]
public class DuplicateFileDetectionToolViewModel : ObservableRecipient
{
    /// <summary>
    /// Both log files are written straight into OutputDirectory next to the copied files.
    /// </summary>
    private const string DUP_LOG_NAME = "De-dupe Log.txt";
    private const string HASH_LOG = "Hashes.txt";
    private const string WorkingFolder = "Investigate-Deduped";

    #region Properties

    public RelayCommand BrowseForInputCommand { get; }
    public RelayCommand BrowseForOutputCommand { get; }
    public RelayCommand RemoveDuplicatesCommand { get; }

    private double _Progress;
    public double Progress
    {
        get => _Progress;
        set => SetProperty(ref _Progress, value);
    }
    private double _ProgressMaximum;
    public double ProgressMaximum
    {
        get => _ProgressMaximum;
        set => SetProperty(ref _ProgressMaximum, value);
    }
    private bool _IsExecuting;
    public bool IsExecuting
    {
        get => _IsExecuting;
        set => SetProperty(ref _IsExecuting, value);
    }

    private string? _InputDirectory;

    public string? InputDirectory
    {
        get => _InputDirectory;
        set
        {
            if (SetProperty(ref _InputDirectory, value))
            {
                RemoveDuplicatesCommand.DispatchCanExecuteChanged(_Dispatcher);
            }
        }
    }

    private string? _OutputDirectory;

    public string? OutputDirectory
    {
        get => _OutputDirectory;
        set
        {
            if (SetProperty(ref _OutputDirectory, value))
            {
                RemoveDuplicatesCommand.DispatchCanExecuteChanged(_Dispatcher);
            }
        }
    }

    #endregion Properties

    #region Fields

    private readonly IDialogService _DialogService;
    private readonly IDispatcher _Dispatcher;
    private readonly ILogger<DuplicateFileDetectionToolViewModel> _Logger;

    #endregion Fields

    #region Constructors

    /// <summary>
    /// This parameterless constructor exists only for the designer and throws at runtime, so real
    /// instances must come through the injected constructor.
    /// </summary>
    public DuplicateFileDetectionToolViewModel()
    {
        if (!WpfMvvmExtensions.IsInDesignMode)
        {
            throw new InvalidOperationException();
        }
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="DuplicateFileDetectionToolViewModel"/> class.
    /// </summary>
    public DuplicateFileDetectionToolViewModel(IDialogService dialogService, IDispatcher dispatcher, ILogger<DuplicateFileDetectionToolViewModel> logger)
    {
        _DialogService = dialogService ?? throw new ArgumentNullException(nameof(dialogService));
        _Dispatcher = dispatcher ?? throw new ArgumentNullException(nameof(dispatcher));
        _Logger = logger ?? throw new ArgumentNullException(nameof(logger));

        BrowseForInputCommand = new RelayCommand(() => OnBrowse(true));
        BrowseForOutputCommand = new RelayCommand(() => OnBrowse(false));
        // CanExecute is re-queried whenever InputDirectory or OutputDirectory changes, because
        // both setters dispatch CanExecuteChanged.
        RemoveDuplicatesCommand = new RelayCommand(OnRemoveDuplicates, CanExecute);
    }

    #endregion Constructors

    /// <summary>
    /// The output folder does not have to exist, but the input folder does, and the two must
    /// differ; for example, "C:\a" and "c:\A" count as the same folder, so this returns false.
    /// </summary>
    private bool CanExecute()
    {
        if (string.IsNullOrWhiteSpace(InputDirectory) || string.IsNullOrWhiteSpace(OutputDirectory)) { return false; }

        var inDir = new DirectoryInfo(InputDirectory);
        var outDir = new DirectoryInfo(OutputDirectory);

        return inDir.Exists && !string.Equals(inDir.FullName, outDir.FullName, StringComparison.OrdinalIgnoreCase);
    }

    private void OnBrowse(bool isForInput)
    {
        var browseForDirResult = _DialogService.GetDirectoryFromUser();

        if (browseForDirResult is not null)
        {
            if (isForInput)
            {
                InputDirectory = browseForDirResult.FullName;
            }
            else
            {
                // The chosen folder is never used directly; picking D:\Data gives
                // D:\Data\Investigate-Deduped, which is created at once so it exists before a run.
                OutputDirectory = Path.Combine(browseForDirResult.FullName, WorkingFolder);
                Directory.CreateDirectory(OutputDirectory);
            }
        }
    }

    private async Task<bool> RemoveDuplicates()
    {
        try
        {
            // The output folder is cleared before hashing, so files from an earlier run are not
            // mistaken for name clashes during copying.
            DirectoryMixins.DeleteContents(new DirectoryInfo(OutputDirectory!));
            var files = Directory.GetFiles(InputDirectory!, "*", SearchOption.AllDirectories);

            // An empty input tree returns success without writing either log.
            if (files.Length == 0) { return true; }

            var fileHashes = await CalculateHashes(files);

            var grouping = fileHashes.GroupBy(x => x.Hash).ToList();
            // The maximum is the number of distinct hashes, matching the single increment DeDupe
            // makes per group.
            ProgressMaximum = grouping.Count;
            var logMessage = DeDupe(grouping);

            using (var writeLogFile = new StreamWriter(Path.Combine(OutputDirectory!, DUP_LOG_NAME)))
            {
                await writeLogFile.WriteLineAsync("FileName\tMatches");
                await writeLogFile.WriteAsync(logMessage);
            }

            using (var writeHashLog = new StreamWriter(Path.Combine(OutputDirectory!, HASH_LOG)))
            {
                await writeHashLog.WriteLineAsync("File\tHash");
                foreach (var hashLog in fileHashes)
                {
                    await writeHashLog.WriteLineAsync($"{hashLog.File.FullName}\t{hashLog.Hash}");
                }
            }

            Progress = ProgressMaximum;
        }
        catch (Exception e)
        {
            _Logger.LogError(e, "Failed to De-dupe.");
            return false;
        }
        finally
        {
            // Progress goes back to zero after both success and failure.
            Progress = 0;
        }

        return true;
    }

    /// <summary>
    /// RemoveDuplicates runs on a worker thread, and the flag is only cleared after it finishes.
    /// Clearing OutputDirectory then makes CanExecute return false.
    /// </summary>
    private async void OnRemoveDuplicates()
    {
        IsExecuting = true;
        await Task.Run(RemoveDuplicates);

        IsExecuting = false;
        OutputDirectory = null;
    }

    private static async Task<IList<FileHash>> CalculateHashes(IReadOnlyCollection<string> fileList)
    {
        // One task is started per file at the same time, each with its own stream and MD5
        // instance, because a HashAlgorithm instance is not safe to share across concurrent
        // hashes.
        var tasks = fileList.Select(async file =>
        {
            using var stream = File.Open(file, FileMode.Open, FileAccess.Read, FileShare.Read);
            using var hashAlg = MD5.Create();
            var hashString = await hashAlg.ComputeHashStringAsync(stream, CancellationToken.None);
            return new FileHash(new FileInfo(file), hashString);
        });

        // WhenAll keeps the input order of the file list, and a single unreadable file fails the
        // whole call.
        return await Task.WhenAll(tasks);
    }

    private string DeDupe(IEnumerable<IGrouping<string, FileHash>> filesByHash)
    {
        long processed = 0;
        var logMessages = new StringBuilder();
        // Groups are processed in parallel, so the order of the log lines is not fixed, and
        // Progress is set from worker threads.
        Parallel.ForEach(filesByHash, group =>
            {
                var blah = group.Select(x => x.File).ToList();

                // GroupBy keeps the order in which files first appear, so the kept file is the
                // earliest one in the GetFiles listing; with a.txt, sub\a.txt and b.txt sharing a
                // hash, a.txt is copied and the other two are logged.
                var originalFile = blah.First();

                var copyNumber = 0;
                // Copies one file per hash group into the output folder. The first attempt uses
                // the plain name, then " (1)", " (2)" and so on. A CopyTo that fails while the
                // target already exists moves on to the next suffix, because CopyTo without
                // overwrite throws then; any other IOException propagates.
                while (true)
                {
                    var outputFile = Path.Combine(OutputDirectory!, originalFile.Name);
                    if (copyNumber > 0)
                    {
                        outputFile = PathHelper.AppendFileName(outputFile, $" ({copyNumber})");
                    }

                    copyNumber++;

                    try
                    {
                        originalFile.CopyTo(outputFile);
                        break;
                    }
                    catch (IOException) when (File.Exists(outputFile))
                    {
                    }
                }

                foreach (var duplicateFile in blah.Skip(1))
                {
                    // StringBuilder is not thread-safe, so appends from parallel groups are
                    // serialised on it.
                    lock (logMessages)
                    {
                        logMessages.AppendLine(CultureInfo.InvariantCulture,
                            $"{duplicateFile}\t{originalFile}\t{group.Key}");
                    }
                }

                // Interlocked gives each finished group a distinct, increasing count even when
                // groups finish at the same time.
                Progress = Interlocked.Increment(ref processed);
            }
        );

        return logMessages.ToString();
    }

    #region Nested type: FileHash

    /// <summary>
    /// Pairs a file with the hash string used as its grouping key.
    /// </summary>
    private class FileHash
    {
        public FileHash(FileInfo file, string hash)
        {
            File = file;
            Hash = hash;
        }

        public FileInfo File { get; }
        public string Hash { get; }
    }

    #endregion Nested type: FileHash
}
