/*
 * Saves and loads lightboard projects as zip archives. The base composite service writes or reads
 * the registered data entry, and the video is stored in the same archive. Saving first asks for a
 * destination and does nothing if none is chosen. Loading throws when the data entry is missing or
 * has errors. Otherwise it extracts the video into a new temp file and points the returned data at
 * it.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Threading.Tasks;
using INPUT.Interfaces;
using INPUT.Lib.Extensions;
using INPUT.Lib.FileList;
using INPUT.Lib.Utilities;
using INPUT.Models;
using INPUT.Services;

namespace INPUT.ViewModels.VfrLightboard
{
    internal class LightboardProjectService : CompositeFileService, ILightboardProjectService
    {
        private readonly IDialogService _DialogService;
        private readonly ITempFileManager _TempFileManager;

        private const string LightboardDataKey = "VfrLightboardData";
        internal const string LightboardVideoKey = "VfrLightboardVideoFile";

        public LightboardProjectService(ISerializer serializer, IDialogService dialogService, ITempFileManager tempFileManager) : base(serializer, CurrentVersion)
        {
            _DialogService = dialogService ?? throw new ArgumentNullException(nameof(dialogService));
            _TempFileManager = tempFileManager ?? throw new ArgumentNullException(nameof(tempFileManager));

            // Registers the single data entry under the same key that LoadAsync later looks up.
            AddEntry(new SimpleFileEntry<LightboardSaveData>(LightboardDataKey, true));
        }

        /// <summary>
        /// Passed to the base constructor as the format version. Static initialisation runs before
        /// the first instance is built, so the base receives 1.
        /// </summary>
        public static int CurrentVersion { get; } = 1;

        public async Task SaveAsync(LightboardSaveData saveData)
        {
            if (await _DialogService.GetFileSavePath(DialogData.Lightboard) is { } path)
            {
                // FileMode.Create truncates any existing file at the chosen path.
                using var fs = File.Open(path, FileMode.Create, FileAccess.Write, FileShare.None);
                using var zip = new ZipArchive(fs, ZipArchiveMode.Create);

                await base.SaveAsync(saveData, zip);

                // Success is logged only when the video write returns true.
                if (await SaveVideoFileAsync(zip, new FileInfo(saveData.FilePath)))
                {
                    Logger.Info($"Saved lightboard data to {path}");
                }
            }
        }
        Task ILightboardProjectService.SaveAsync(LightboardSaveData saveData) => SaveAsync(saveData);

        async Task<LightboardSaveData> ILightboardProjectService.LoadAsync(FileInfo fileToLoad)
        {
            Logger.Info("Loading lightboard data");

            var loadResult = await base.LoadAsync(fileToLoad);

            // A load error, a missing key or an entry of another type all go to the throwing
            // branch.
            if (!loadResult.HasErrors && loadResult.Entries?[LightboardDataKey] is LightboardSaveData saveData)
            {
                Logger.Info($"Loaded lightboard data from {fileToLoad.Name}");
            }
            else
            {
                Logger.Info($"Failed to load lightboard data from {fileToLoad.Name}\n\t{loadResult.Messages}");

                throw new InvalidOperationException($"Failed to load lightboard file {fileToLoad.Name}");
            }

            var tempDirectory = _TempFileManager.GetTempDirectory();
            var tempPath = new DirectoryInfo(tempDirectory).NewRandomFile().FullName;

            Stream? stream = null;
            try
            {
                stream = File.Open(tempPath, FileMode.Create);

                // If extraction returns false, the data keeps its stored path and the temp file is
                // left as created.
                if (await LoadVideoFileAsync(fileToLoad, stream).ConfigureAwait(false))
                {
                    // The project's recorded path is kept here so it is not lost when FilePath is
                    // redirected to the temp copy.
                    saveData.OriginalFilePath = saveData.FilePath;
                    saveData.FilePath = tempPath;
                }

                return saveData;
            }
            finally
            {
                stream?.Dispose();
            }
        }

        private static NLog.Logger Logger { get; } = NLog.LogManager.GetCurrentClassLogger();
    }
}
