/*
 * Saves camera match data and processed overlay data as zip archives, loads them back, and exports
 * a narrative PDF report. The constructor sets up two CompositeFileService instances with named
 * entries. The match archive holds the serialized CameraMatchData and two PNG-encoded Mat images
 * that are not required. The processed archive holds serialized ProcessedCameraOverlayData plus a
 * folder of files. Loading returns null when the service reports errors or no entries. Export
 * builds the processed data on a worker thread, writes the PDF, can append a signature, then sends
 * a message placing the file in the reports output group.
 */
using System.IO;
using System.IO.Compression;
using Norderio.Ffmpeg;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Lib.Extensions;
using INPUT.Lib.FileList;
using INPUT.Lib.Messages;
using INPUT.Lib.Utilities;
using INPUT.Models;
using INPUT.Services;
using INPUT.ViewModels.Tabs.Tools;
using Microsoft.Extensions.Logging;
using OpenCvSharp;
using static INPUT.ViewModels.Tabs.Tools.CameraMatchOverlayViewModel;

namespace INPUT.Pdf.CameraMatchOverlay;

public class CameraOverlayDataManager : ICameraOverlayDataManager
{
    private const int CurrentMatchOverlayFileVersion = 1;
    private const int CurrentProcessedOverlayFileVersion = 1;
    private const string MatchOverlayDataKey = "OverlayData";
    private const string BaseImageKey = "BaseImage";
    private const string OverlayImageKey = "OverlayImage";
    public const string ProcessedOverlayKey = "ProcessedOverlay";
    public const string ProcessedImagesKey = "ProcessedImages";

    private readonly CompositeFileService _MatchOverlayFileService;

    private readonly CompositeFileService _ProcessedOverlayFileService;

    private Properties.ILocalizer Loc { get; }
    private ILogger<CameraOverlayDataManager> Logger { get; }
    private IPdfService PdfService { get; }

    private IMessenger Messenger { get; }

    public CameraOverlayDataManager(
        ISerializer serializer,
        ITempFileManager tempFileManager,
        Properties.ILocalizer localizer,
        ILogger<CameraOverlayDataManager> logger,
        IMessenger messenger,
        INPUT.Services.IPdfService pdfService
        )
    {
        ArgumentNullException.ThrowIfNull(serializer);
        ArgumentNullException.ThrowIfNull(tempFileManager);
        Loc = localizer ?? throw new ArgumentNullException(nameof(localizer));
        Logger = logger ?? throw new ArgumentNullException(nameof(logger));

        _MatchOverlayFileService = new CompositeFileService(serializer, 1);

        _MatchOverlayFileService.AddEntry(new SimpleFileEntry<CameraMatchData>(MatchOverlayDataKey, true));

        // The images are not required, so an archive without them can still load. The getter picks
        // which Mat of the data goes into each entry.
        _MatchOverlayFileService.AddEntry(new MatFileEntry<CameraMatchData>(BaseImageKey, false, x => x.BaseImage));
        _MatchOverlayFileService.AddEntry(new MatFileEntry<CameraMatchData>(OverlayImageKey, false, x => x.OverlayImage));

        _ProcessedOverlayFileService = new CompositeFileService(serializer, 1);

        _ProcessedOverlayFileService.AddEntry(new SimpleFileEntry<ProcessedCameraOverlayData>(ProcessedOverlayKey, false));

        // The file collection writes each file under a folder named after this key and, on load,
        // extracts them into a new temp directory.
        _ProcessedOverlayFileService.AddEntry(new FileCollectionEntry<ProcessedCameraOverlayData>(ProcessedImagesKey, x => x.ProcessedImages, tempFileManager));

        Messenger = messenger;
        PdfService = pdfService ?? throw new ArgumentNullException(nameof(pdfService));
    }

    public async Task<ProcessedCameraOverlayData?> LoadOverlayData(FileInfo file)
    {
        var result = await this._ProcessedOverlayFileService.LoadAsync(file).ConfigureAwait(false);
        // Any load error or missing entry table gives null rather than partly loaded data.
        if (result.HasErrors == true || result.Entries is null)
            return null;

        // If the stored object is of another type, `as` returns null here.
        return result.Entries[ProcessedOverlayKey] as ProcessedCameraOverlayData;
    }

    public async Task<CameraMatchData?> LoadCameraMatch(FileInfo file)
    {
        var result = await this._MatchOverlayFileService.LoadAsync(file).ConfigureAwait(false);
        if (result.HasErrors == true || result.Entries is null)
            return null;

        // The main data entry must be a CameraMatchData, or the whole load returns null.
        if (result.Entries[MatchOverlayDataKey] is not CameraMatchData data)
            return null;

        // The images are optional, so they are looked up with TryGetValue. A missing or non-Mat
        // entry leaves that image property as it came out of deserialization.
        if (result.Entries.TryGetValue(BaseImageKey, out var baseImageObj) == true)
        {
            if (baseImageObj is Mat baseImage)
                data.BaseImage = baseImage;
        }

        if (result.Entries.TryGetValue(OverlayImageKey, out var overlayImageObj) == true)
        {
            if (overlayImageObj is Mat overlayImage)
                data.OverlayImage = overlayImage;
        }

        return data;
    }

    public async Task<bool> SaveCameraMatch(CameraMatchData data, FileInfo file)
    {
        // FileMode.Create truncates an existing file, and FileShare.None keeps other openers out
        // while writing. The nested usings dispose the zip before the stream, so the archive is
        // finished before the file closes. The await completes inside both.
        using (var stream = File.Open(file.FullName, FileMode.Create, FileAccess.Write, FileShare.None))
        {
            using (var zip = new ZipArchive(stream, ZipArchiveMode.Create))
            {
                return await this._MatchOverlayFileService.SaveAsync(data, zip).ConfigureAwait(false);
            }
        }
    }

    public async Task<bool> SaveProcessedOverlay(ProcessedCameraOverlayData data, FileInfo file)
    {
        // Same pattern as SaveCameraMatch, using the processed-overlay file service.
        using (var stream = File.Open(file.FullName, FileMode.Create, FileAccess.Write, FileShare.None))
        {
            using (var zip = new ZipArchive(stream, ZipArchiveMode.Create))
            {
                return await this._ProcessedOverlayFileService.SaveAsync(data, zip).ConfigureAwait(false);
            }
        }
    }

    public async Task<bool> ExportData(
        string filePath,
        Mat? overlayImage,
        PhysicalSize scannerAccuracy,
        IList<CameraMatchOverlayViewModel.MeasuredLine> measuredLines,
        bool includeSignature)
    {
        // Task.Run keeps the PDF generation off the calling thread.
        var result = await Task.Run(() =>
        {
            var processedData = new ProcessedCameraOverlayData
            {
                TempImage = overlayImage,
                OverlayLines = measuredLines.Select(x => (x.Start, x.End, (double)x.Length!.GetValueAs(Unit.Meters), x.Color, x.Color)).ToList(),
                ScannerAccuracy = scannerAccuracy
            };

            return PdfUtilities.SaveNarrativeReport(Loc, processedData, filePath);
        }
        ).ConfigureAwait(false);

        // A null result from SaveNarrativeReport means no report was produced: false is returned,
        // with no signature and no message. Otherwise the result is passed on to AppendSignature.
        if (result is not null)
        {
            if (includeSignature == true)
            {
                await this.PdfService.AppendSignature(new FileInfo(filePath), result).ConfigureAwait(false);
            }
            // Notifies listeners through the messenger that the new file belongs to the Reports
            // output group.
            this.Messenger.Send(new SendOutputToInputFileGroupMessage(filePath, OutputGroup.Reports));

            return true;
        }
        return false;
    }

    private static async Task<Mat> LoadMat(Stream source)
    {
        ArgumentNullException.ThrowIfNull(source);
        // The source is buffered in memory because ImDecode takes a byte array.
        using (var ms = new MemoryStream())
        {
            await source.CopyToAsync(ms).ConfigureAwait(false);

            ms.Position = 0;
            // AnyDepth and AnyColor keep the stored bit depth and channel count instead of
            // converting to 8-bit color.
            return Cv2.ImDecode(ms.ToArray(), ImreadModes.AnyDepth | ImreadModes.AnyColor);
        }
    }

    private static void SaveMat(Mat image, Stream stream)
    {
        ArgumentNullException.ThrowIfNull(image);
        ArgumentNullException.ThrowIfNull(stream);
        // PNG encoding is lossless, so a saved Mat decodes back with the same pixel values.
        var buffer = image.ImEncode(".png", (int[]?)null);
        // Disposing the BinaryWriter also closes the target stream, which ends the write to a zip
        // entry.
        using (var writer = new BinaryWriter(stream))
        {
            writer.Write(buffer);
        }
    }

    /// <summary>
    /// Stores a list of files under a folder named after the entry and reads them back as temp
    /// files.
    /// </summary>
    private class FileCollectionEntry<T> : IFileEntry
    {
        private readonly Func<T, IReadOnlyList<FileInfo>> _GetFileList;

        private readonly ITempFileManager _TempFileManager;
        public string Name { get; }

        public FileCollectionEntry(string name, Func<T, IReadOnlyList<FileInfo>> getFileList, ITempFileManager tempFileManager)
        {
            this._GetFileList = getFileList ?? throw new ArgumentNullException(nameof(getFileList));
            this._TempFileManager = tempFileManager ?? throw new ArgumentNullException(nameof(tempFileManager));

            this.Name = name;
        }

        public async Task<object?> Load(ZipArchive archive, ISerializer serializer, LoadResult loadResult)
        {
            try
            {
                // The trailing slash limits matches to entries inside this folder, so an entry
                // named like "ProcessedImagesX/a" is not picked up.
                var directoryName = $"{this.Name}/";
                // Each load extracts into a fresh directory under the temp directory, so files
                // from separate loads do not overwrite each other.
                var newDirectoryInfo = new DirectoryInfo(this._TempFileManager.GetTempDirectory()).NewRandomDirectory();
                var result = new List<FileInfo>();
                // Sorting by entry name makes the returned list follow file-name order rather than
                // archive order.
                var entriesToCopy = archive.Entries.Where(entry => entry.FullName.StartsWith(directoryName, StringComparison.Ordinal)).OrderBy(entry => entry.Name);

                foreach (var entry in entriesToCopy)
                {
                    // Only the entry's last path segment is used, so files land flat in the new
                    // directory.
                    var newFilePath = Path.Combine(newDirectoryInfo.FullName, entry.Name);

                    using (var target = File.OpenWrite(newFilePath))
                    {
                        await entry.Open().CopyToAsync(target).ConfigureAwait(false);
                    }
                    result.Add(new FileInfo(newFilePath));
                }
                return result.ToArray();
            }
            catch (Exception)
            {
                return null;
            }
        }

        public async Task Save(ZipArchive archive, object data, ISerializer serializer)
        {
            var filesToSave = this._GetFileList((T)data);

            foreach (var x in filesToSave)
            {
                // The archive path is the folder name plus the file's bare name; the source
                // directory is not kept.
                var entry = archive.CreateEntry($"{Name}/{x.Name}");
                using (var source = x.OpenRead())
                using (var target = entry.Open())
                {
                    await source.CopyToAsync(target).ConfigureAwait(false);
                }
            }
        }
    }

    /// <summary>
    /// Stores one Mat taken from the data object as a PNG image entry.
    /// </summary>
    private class MatFileEntry<T> : FileEntry
    {
        private readonly Func<T, Mat?> _GetImage;

        public MatFileEntry(string name, bool isRequired, Func<T, Mat?> getImage) : base(name, isRequired)
        {
            this._GetImage = getImage;
        }

        protected override async Task<object?> Load(ZipArchiveEntry entry, ISerializer serializer)
        {
            return await CameraOverlayDataManager.LoadMat(entry.Open()).ConfigureAwait(false);
        }

        protected override Task Save(ZipArchiveEntry entry, object data, ISerializer serializer)
        {
            var image = this._GetImage((T)data);
            // A null image writes nothing, which is why these entries are marked not required.
            if (image is not { })
            {
                return Task.CompletedTask;
            }

            // SaveMat disposes the entry stream through its BinaryWriter, so the entry is complete
            // when this returns.
            CameraOverlayDataManager.SaveMat(image, entry.Open());
            return Task.CompletedTask;
        }
    }
}
