/*
 * Reads and writes a zip-based composite file that holds a metadata entry with a version number
 * plus one entry per registered IFileEntry. LoadAsync opens the file once to read the version and
 * reject or migrate it against CurrentVersion. It then reopens the file to read the metadata and
 * each registered entry into a dictionary keyed by entry name. SaveAsync writes the metadata,
 * stamped with CurrentVersion, and then every registered entry into an archive the caller
 * supplies. Entries and migrations must be registered through AddEntry and AddMigration before
 * loading or saving, and registration order is the order entries are processed. The video helpers
 * move the video entry separately, streaming it through a Pipe.
 */
using System.IO;
using System.Globalization;
using System.IO.Compression;
using System.IO.Pipelines;
using System.Text.Json;

using INPUT.Lib.Utilities;
using INPUT.Properties;
using INPUT.Projects;
using INPUT.Serialization;

namespace INPUT.Services
{
    /// <summary>
    /// With the default currentVersion of -1, any file whose stored version is 0 or more counts as
    /// newer: a file at version 3 gives 3 &gt; -1, and LoadAsync returns an error. A real version
    /// must therefore be supplied here or set later.
    /// </summary>
    class CompositeFileService(
        ISerializer serializer,
        int currentVersion = -1) : ICompositeFileService
    {
        private static global::NLog.Logger Logger { get; } =
            global::NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// A null serializer fails at construction rather than on the first load or save.
        /// </summary>
        private readonly ISerializer _Serializer = serializer ??
            throw new ArgumentNullException(nameof(serializer));

        /// <summary>
        /// SaveAsync writes this value into the metadata, and LoadAsync compares each file's stored
        /// version against it.
        /// </summary>
        public int CurrentVersion { get; set; } = currentVersion;

        /// <summary>
        /// Kept in registration order, which sets the order of reading in LoadAsync and of writing
        /// in SaveAsync.
        /// </summary>
        private readonly List<IFileEntry> _Entries = [];
        /// <summary>
        /// Handed as a whole to MigrationManager whenever a file's version is older than
        /// CurrentVersion.
        /// </summary>
        private readonly List<IMigration<FileInfo>> _Migrations = [];

        public async Task<LoadResult> LoadAsync(
            FileInfo file)
        {
            ArgumentNullException.ThrowIfNull(file,
                Resources.Log_CompositeFileService_LoadAsync_NullFile);

            var loadResult = new LoadResult();

            Stream fs;
            ZipArchive? archive;

            int version;

            // The first pass only reads the version, and both the archive and the stream are
            // disposed before any migration runs, so the file is no longer open at that point.
            fs = File.OpenRead(file.FullName);
            try
            {
                archive = new ZipArchive(
                    fs,
                    ZipArchiveMode.Read);
                try
                {
                    version = await Serialization.Metadata
                        .GetVersionAsync(archive, this._Serializer)
                        .ConfigureAwait(false);
                }
                finally
                {
                    if (
                        archive != null)
                    {
                        archive.Dispose();
                    }
                    archive = null;
                }
            }
            finally
            {
                if (fs != null)
                {
                    fs.Dispose();
                }
                fs = null;
            }

            // Example: with CurrentVersion 3, a file at version 4 returns the error message with
            // no result set, a file at version 2 goes through migration from 2 to 3, and a file at
            // version 3 is read directly.
            if (version > this.CurrentVersion)
            {
                loadResult.AddMessage(
                    new Message(
                        Resources.Log_CompositeFileService_LoadAsync_VersionMismatch
                        + file.FullName
                        + Resources.Log_GeneralFormat1
                        + Lib.Utilities.AssemblyEx.GetAssemblyTitle(),
                        MessageSeverity.Error));

                return loadResult;
            }
            else if (version < this.CurrentVersion)
            {
                await new MigrationManager<FileInfo>(this._Migrations)
                    .Migrate(
                        file,
                        version,
                        this.CurrentVersion)
                    .ConfigureAwait(false);
            }

            Dictionary<string, string>? metaData;
            Dictionary<string, object>? parts;

            // The file is opened again after the migration step, so metadata and entries are read
            // from whatever the file holds at that point.
            fs = File.OpenRead(file.FullName);
            try
            {
                archive = new ZipArchive(
                    fs,
                    ZipArchiveMode.Read);
                try
                {
                    metaData = await Serialization.Metadata
                        .GetMetadataAsync(archive, this._Serializer)
                        .ConfigureAwait(false);

                    // Results are keyed by entry.Name, so if two registered entries share a name,
                    // the later one overwrites the earlier.
                    parts = new Dictionary<string, object>();
                    foreach (var entry in this._Entries)
                    {
                        // Each entry is isolated, so one failure does not stop the load: the
                        // failing entry is left out of parts, an error message is logged and
                        // recorded, and the loop moves on to the next entry.
                        try
                        {
                            var name = entry.Name;

                            var data = await entry
                                .Load(
                                    archive,
                                    this._Serializer,
                                    loadResult)
                                .ConfigureAwait(false);

                            parts[name] = data;
                        }
                        catch (Exception exc)
                        {
                            var msg = Resources.Log_CompositeFileService_LoadAsync_UnrecognizedEntry
                                + entry.Name
                                + Resources.Log_CompositeFileService_LoadAsync_FileFormat
                                + file.FullName
                                + Resources.Log_CompositeFileService_LoadAsync_VersionMismatch;

                            Logger.Error(
                                exc,
                                msg);

                            loadResult.AddMessage(
                                new Message(
                                    msg,
                                    MessageSeverity.Error));
                        }
                    }

                    // A null metadata result is replaced with an empty dictionary, so the result
                    // never carries null metadata.
                    loadResult.SetResult(
                        parts,
                        metaData ?? []);
                }
                finally
                {
                    if (archive != null)
                    {
                        archive.Dispose();
                    }
                    archive = null;
                }
            }
            finally
            {
                if (fs != null)
                {
                    fs.Dispose();
                }
                fs = null;
            }

            return loadResult;
        }

        /// <summary>
        /// The version key is added first, and additional metadata is applied with the indexer, so
        /// a caller pair using VersionKey replaces the stamped version. The archive belongs to the
        /// caller and is not disposed here. True is returned whenever no exception escapes.
        /// </summary>
        public async Task<bool> SaveAsync(
            object data,
            ZipArchive archive,
            IEnumerable<KeyValuePair<string, string>>? additionalMetadata = null)
        {
            var metaData = new Dictionary<string, string>
            {
                { Serialization.Metadata.VersionKey, CurrentVersion.ToString(CultureInfo.InvariantCulture) }
            };

            if (
                additionalMetadata != null)
            {
                foreach (var d in additionalMetadata)
                {
                    metaData[d.Key] = d.Value;
                }
            }

            await Serialization.Metadata
                .SetMetadataAsync(archive, metaData, this._Serializer)
                .ConfigureAwait(false);

            // Every entry receives the same whole data object and picks out its own part, in
            // registration order.
            foreach (var entry in _Entries)
            {
                await entry
                    .Save(
                        archive,
                        data,
                        this._Serializer)
                    .ConfigureAwait(false);
            }

            return true;
        }

        /// <summary>
        /// The entry lookup runs on a thread-pool thread through Task.Run, and any exception is
        /// logged and turned into false rather than rethrown.
        /// </summary>
        public async Task<bool> SaveVideoFileAsync(
            ZipArchive archive,
            FileInfo fileToSave)
        {
            var t = Task.Run(delegate()
            {
                try
                {
                    using var entryStream = archive.GetEntry(MappingVideoCollection._ENTRY_NAME)?.Open();
                    if (entryStream == null)
                    {
                        Logger.Warn($"No stream named {fileToSave} found. Unable to load video entry from backup file");
                        return false;
                    }
                    else
                    {
                        return false;
                    }
                }
                catch (Exception err)
                {
                    Logger.Error(err, $"There was a problem attempting to save video stream {fileToSave} from backup file");
                    return false;
                }
            });

            return await t.ConfigureAwait(false);
        }

        /// <summary>
        /// Opens the backing file on its own and streams the video entry into scratchDiskStream,
        /// which the caller owns and which is not disposed here. A missing entry returns false,
        /// while exceptions are logged and rethrown.
        /// </summary>
        protected async Task<bool> LoadVideoFileAsync(
            FileInfo fileToLoad,
            Stream scratchDiskStream)
        {
            try
            {
                using var backingFile = ZipFile.Open(
                fileToLoad.FullName,
                ZipArchiveMode.Read);

                var entry = backingFile.GetEntry(MappingVideoCollection._ENTRY_NAME);

                using var entryStream = entry?.Open();

                if (entryStream == null)
                {
                    Logger.Warn($"No stream named {fileToLoad} found. Unable to load video entry from backup file");
                    return false;
                }
                else
                {
                    var pipe = new Pipe();

                    // One task fills the pipe from the entry stream and the other drains the pipe
                    // into the scratch stream, so the two run concurrently. Completing the writer,
                    // and passing along any copy exception, is what lets the reader's copy finish.
                    Task[] copyTasks =
                    [
                        entryStream.CopyToAsync(pipe.Writer)
                            .ContinueWith(
                                async t => await pipe.Writer.CompleteAsync(t.Exception).ConfigureAwait(false),
                                TaskScheduler.Default),
                        pipe.Reader.CopyToAsync(scratchDiskStream)
                    ];

                    await Task.WhenAll(copyTasks).ConfigureAwait(false);

                    return true;
                }
            }
            catch (Exception err)
            {
                Logger.Error(err, $"There was a problem attempting to extract video stream {fileToLoad} from backup file");
                throw;
            }
        }

        /// <summary>
        /// A null migration throws immediately. There is no duplicate check, so adding the same
        /// migration twice passes it twice to MigrationManager.
        /// </summary>
        public void AddMigration(
            IMigration<FileInfo> migration)
        {
            this._Migrations.Add(
                migration ??
                throw new ArgumentNullException(
                    nameof(migration)));
        }

        /// <summary>
        /// A null entry throws immediately, and entries are appended without any check on their
        /// names.
        /// </summary>
        public void AddEntry(
            IFileEntry fileEntry)
        {
            this._Entries.Add(
                fileEntry ?? throw new ArgumentNullException(
                    nameof(fileEntry)));
        }
    }
}
