/*
 * Stores each workflow as a zip archive in the workflows directory, holding a "workflow" entry
 * with the serialized workflow passed through EncryptHelper.Encrypt, plus metadata that records a
 * version. Saving writes a temporary file and then moves it over the target. Loading first
 * upgrades the archive in place to version 2, then reads, decrypts and deserializes the entry.
 * Library paths are built from the workflow's name and PersistenceId, and an empty id yields no
 * path. One serializer is shared by saving, loading and the migrations.
 */
namespace INPUT.Services;

using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Threading.Tasks;

using Common.Utilities;
using Interfaces;
using Lib.Messages;
using Lib.Services;
using Lib.Utilities;
using Serialization;
using ViewModels;
using ViewModels.Nodes;

using CommunityToolkit.Mvvm.Messaging;

/// <summary>
/// A <see langword="sealed"/> implementation of <see cref="ILibraryManagerService"/>.
/// </summary>
public sealed class LibraryManagerService : ILibraryManagerService
{
    #region Constructors

    /// <summary>
    /// Initialize a new instance of the <see cref="LibraryManagerService"/> class.
    /// </summary>
    /// <param name="serializer">The <see cref="ISerializer"/> to use.</param>
    /// <exception cref="ArgumentNullException"></exception>
    public LibraryManagerService(ISerializer serializer)
    {
        ArgumentNullException.ThrowIfNull(serializer);
        this._Serializer = serializer;

        // The shared serializer is configured here, before any save, load or migration uses it.
        this._Serializer.IgnoreType<IInputNode>();
    }

    #endregion

    #region Methods

    /// <inheritdoc />
    public async Task<WorkflowViewModel?> ImportWorkflow(string path)
    {
        // The workflow is loaded from any path, then saved with no explicit path, so it is copied
        // into the library as "{name}_{id}.workflow". A failed load or save returns null.
        WorkflowViewModel? workflow = await this.LoadWorkflow(path).ConfigureAwait(false);
        if (workflow is null)
        {
            return null;
        }

        (bool IsSuccessful, Guid Id) result = await this.SaveWorkflowAsync(workflow).ConfigureAwait(false);
        return result.IsSuccessful ? workflow : null;
    }
    /// <inheritdoc />
    public async Task<(bool IsNewWorkflow, Guid ExistingWorkflowId)> SaveWorkflowAsync(WorkflowViewModel workflow, string? path = null)
    {
        // A null workflow is reported as a failed save rather than thrown.
        if (workflow is null)
        {
            return (false, Guid.Empty);
        }

        // A null or empty path means the target is the library location; otherwise the given path
        // is used as is.
        var isImport = string.IsNullOrEmpty(path);
        Guid id = workflow.PersistenceId;
        // An unsaved workflow gets a new id here, which mutates the caller's object. This also
        // guarantees GetWorkflowPath returns non-null below.
        if (id == Guid.Empty)
        {
            workflow.PersistenceId = id = Guid.NewGuid();
        }

        // For example, name "Report" gives "<WorkflowsDirectoryPath>/Report_<id>.workflow" and the
        // temporary file "Report_<id>.workflow.tmp". That name is not matched by SearchFilter.
        string savePath = isImport ? GetWorkflowPath(workflow)! : path!;
        string tempPath = savePath + ".tmp";

        try
        {
            // For an explicit path, a path with no parent yields null and no directory is created.
            string? directory = isImport 
                                    ? PathManager.WorkflowsDirectoryPath 
                                    : Directory.GetParent(path!)?.FullName;
            if (directory is not null)
            {
                _ = Directory.CreateDirectory(directory);
            }

            // The archive is written to a temporary file first and only then moved over savePath,
            // so a failure partway through leaves any existing file at savePath intact.
            using (var fileStream = File.Open(tempPath, FileMode.Create, FileAccess.Write, FileShare.None))
            using (var archive = new ZipArchive(fileStream, ZipArchiveMode.Create))
            {
                // The writer is disposed before the metadata is written, so the workflow entry is
                // complete first.
                using (StreamWriter writer = new(archive.CreateEntry(WorkflowEntry).Open(), Encoding.UTF8))
                {
                    var content = this._Serializer.Serialize(workflow);
                    await writer.WriteAsync(EncryptHelper.Encrypt(content)).ConfigureAwait(false);
                }

                // The metadata key is "Version" and its value is "2", formatted invariantly.
                Dictionary<string, string> metadata = new() { [nameof(Version)] = CurrentVersion.ToString(CultureInfo.InvariantCulture) };
                await Metadata.SetMetadataAsync(archive, metadata, this._Serializer).ConfigureAwait(false);
            }

            // With overwrite set to true, an existing workflow file is replaced in one move.
            File.Move(tempPath, savePath, true);
            Logger.Debug($"library manager service - Saved workflow to path {path}");
        }
        catch (Exception ex)
        {
            if (PathHelper.IsDiskFull(ex))
            {
                // The disk-full condition is broadcast to any subscribers before cleanup.
                WeakReferenceMessenger.Default.Send<DiskFullMessage>();
            }

            // Cleanup errors are swallowed so that the original exception is the one logged.
            try { File.Delete(tempPath); } catch (Exception) { }

            Logger.Error(ex, $"library manager service - Failed saving workflow {id} to path {path}");
            // The PersistenceId assigned above stays on the workflow even though the save failed.
            return (false, Guid.Empty);
        }

        return (true, id);
    }
    /// <inheritdoc />
    public async Task<WorkflowViewModel?> LoadExistingWorkflowAsync(WorkflowViewModel? workflow)
    {
        // Unlike SaveWorkflowAsync, a null workflow throws here.
        ArgumentNullException.ThrowIfNull(workflow);

        var path = GetWorkflowPath(workflow);
        // A workflow with an empty PersistenceId has no library path and yields null without
        // touching the disk.
        return string.IsNullOrEmpty(path) ? null : await this.LoadWorkflow(path).ConfigureAwait(false);
    }
    /// <inheritdoc />
    public async Task<IEnumerable<WorkflowViewModel>> LoadLibraryWorkflows()
    {
        List<WorkflowViewModel> result = [];
        try
        {
            // Any exception discards the whole batch, leaving the result empty.
            result.AddRange(await this.LoadWorkflowsFromDirectory(PathManager.WorkflowsDirectoryPath).ConfigureAwait(false));
        }
        catch (Exception ex)
        {
            Logger.Error(ex, "library manager service - An exception occurred while trying to load workflows.");
        }

        Logger.Debug($"library manager service - Loaded {result.Count} workflows from the local workflow directory.");
        return result;
    }
    /// <inheritdoc />
    public bool RemoveWorkflowFromLibrary(WorkflowViewModel? workflow)
    {
        // The path is null when the workflow is null or its PersistenceId is empty. File.Delete
        // then throws, and the catch reports false.
        var filename = GetWorkflowPath(workflow);
        Logger.Debug($"library manager service - Removing the workflow file located at {filename}");

        if (workflow is not null)
        {
            try
            {
                File.Delete(filename!);
            }
            catch (Exception ex)
            {
                Logger.Error(ex, "library manager service - Failed to delete the workflow file for {0}", workflow.PersistenceId);
                return false;
            }
        }

        // True only when a workflow was given and the delete did not throw. A file that was
        // already absent still counts as removed.
        return workflow is not null;
    }
    private async Task<IEnumerable<WorkflowViewModel>> LoadWorkflowsFromDirectory(string directory)
    {
        // A missing directory yields an empty list instead of an exception.
        if ((string.IsNullOrWhiteSpace(directory)) || !Directory.Exists(directory))
        {
            return [];
        }

        // The synchronous directory and file I/O runs on the thread pool.
        return await Task.Run(async () =>
        {
            List<WorkflowViewModel> workflows = [];
            // The first pass works on a snapshot array, so renaming files during the loop does not
            // disturb it. Each load also upgrades its file, so the second pass reads version 2
            // archives.
            String[] files = Directory.GetFiles(directory, SearchFilter);
            for (int i = 0; i < files.Length; i++)
            {
                var file = files[i];
                var workflow = await this.LoadWorkflow(file).ConfigureAwait(false);
                // A file whose name no longer contains the workflow's name (for example after a
                // rename) is moved to "{name}_{id}.workflow". A move that fails, for example because
                // the target already exists, is logged and the file is left in place.
                if ((workflow is not null) &&
                    !file.Contains(workflow.Name, StringComparison.OrdinalIgnoreCase))
                {
                    try
                    {
                        File.Move(file, GetPersistencePath(workflow.Name, workflow.PersistenceId)!);
                    }
                    catch (Exception ex)
                    {
                        Logger.Error(ex, "library manager service - Failed to rename workflow file " + file);
                    }
                }
            }

            // The second pass re-enumerates the directory, so renamed files are picked up under
            // their new names. Every file is therefore loaded twice.
            foreach (var file in Directory.EnumerateFiles(directory, SearchFilter))
            {
                var workflow = await this.LoadWorkflow(file).ConfigureAwait(false);
                if (workflow is not null)
                {
                    workflows.Add(workflow);
                }
            }

            return workflows;
        }).ConfigureAwait(false);
    }
    private static string? GetWorkflowPath(WorkflowViewModel? workflow)
    {
        return (workflow is null) || (workflow.PersistenceId == Guid.Empty)
                   ? null
                   : GetPersistencePath(workflow.Name, workflow.PersistenceId);
    }
    private static string? GetPersistencePath(string name, Guid id)
    {
        // For example, name "A" with a non-empty id gives "A_<id>.workflow" under the workflows
        // directory.
        return (id == Guid.Empty)
                ? null
                : Path.Combine(PathManager.WorkflowsDirectoryPath, $"{name}_{id}.{WorkflowExtension}");
    }
    public async Task<WorkflowViewModel?> LoadWorkflow(string path)
    {
        try
        {
            // The upgrade opens the file for writing, so a read-only or locked file throws. The
            // catch below then returns null.
            var upgradeResult = await this.UpgradeWorkflowFileAsync(path).ConfigureAwait(false);
            if (!upgradeResult)
            {
                Logger.Warn("library manager service - Failed to upgrade workflow file " + path);
                return null;
            }

            // Open the file for reading
            using (var fileStream = File.OpenRead(path))
            using (var archive = new ZipArchive(fileStream, ZipArchiveMode.Read))
            {
                // Get the entry for the specified file within the zip archive
                var entry = archive.GetEntry(WorkflowEntry);
                if (entry is null)
                {
                    Logger.Warn("library manager service - Failed to get entry from within archive for file " + path + ". Skipping workflow");
                    return null;
                }

                // Create a StreamReader to read the file within the archive
                using (var reader = new StreamReader(entry.Open(), Encoding.UTF8))
                {
                    var xml = await reader.ReadToEndAsync().ConfigureAwait(false);
                    xml = EncryptHelper.Decrypt(xml);

                    var workflow = this._Serializer.Deserialize<WorkflowViewModel>(xml);
                    // The loaded copy starts unmodified. A null deserialization result throws here
                    // and is caught, returning null.
                    workflow!.IsModified = false;

                    return workflow;
                }
            }
        }
        catch (Exception ex)
        {
            Logger.Error(ex, "library manager service - An exception occurred while trying to load workflow file located at " + path);
            return null;
        }
    }
    private async Task<bool> UpgradeWorkflowFileAsync(string path)
    {
        // Update mode lets the migrations rewrite entries, and the changes are written back when
        // the archive is disposed.
        using var fs = File.Open(path, FileMode.Open, FileAccess.ReadWrite);
        using (var archive = new ZipArchive(fs, ZipArchiveMode.Update))
        {
            var version = await Metadata.GetVersionAsync(archive, this._Serializer).ConfigureAwait(false);
            // The literal 2 matches CurrentVersion, so an archive that is already current is left
            // untouched.
            if (version == 2)
            {
                return true;
            }

            // Older archives are migrated up to 2. A newer version returns false, so LoadWorkflow
            // refuses the file.
            if (version < 2)
            {
                var migration = new WorkflowMigrationManager(this._Serializer);
                // The two migrations registered in WorkflowMigrationManager are applied to bring
                // the archive from the read version to 2.
                await migration.Migrate(archive, version, 2).ConfigureAwait(false);
                Logger.Info($"library manager service - Upgraded the workflow in {path}. Previous version: {version}. Latest version: {2}");
            }
            else
            {
                return false;
            }
        }

        return true;
    }

    #endregion

    #region Properties

    /// <summary>
    /// This matches only the final ".workflow" extension, so leftover ".tmp" files are skipped.
    /// </summary>
    private static string SearchFilter => "*.workflow";
    private static NLog.Logger Logger { get; } = NLog.LogManager.GetCurrentClassLogger();

    #endregion

    #region Fields

    private readonly ISerializer _Serializer;
    private const string WorkflowExtension = "workflow";
    /// <summary>
    /// This is the entry name inside each archive, distinct in role from the file extension above.
    /// </summary>
    private const string WorkflowEntry = "workflow";
    private const int CurrentVersion = 2;

    #endregion

    private class WorkflowMigrationManager : MigrationManager<ZipArchive>
    {
        /// <summary>
        /// The migrations are passed in this order, with the metadata version update listed last.
        /// </summary>
        public WorkflowMigrationManager(ISerializer serializer) : base([new EnsureNamespacesCorrectMigration(), new EnsureLatestMetadataVersionMigration(serializer)]) { }
    }
    private class EnsureLatestMetadataVersionMigration : IMigration<ZipArchive>
    {
        private readonly ISerializer _Serializer;

        /// <summary>
        /// This migration targets CurrentVersion, so it updates the recorded version to 2.
        /// </summary>
        public int Version { get; } = CurrentVersion;
        public EnsureLatestMetadataVersionMigration(ISerializer serializer)
        {
            ArgumentNullException.ThrowIfNull(serializer, nameof(serializer));
            this._Serializer = serializer;
        }

        /// <inheritdoc/>
        async public Task Run(ZipArchive archive)
        {
            Dictionary<string, string>? metadata = 
                await Metadata.GetMetadataAsync(archive, this._Serializer).ConfigureAwait(false);
            // An archive with no metadata is left as is, so its stored version does not change.
            if (metadata is not null)
            {
                // Other metadata keys are kept; only "Version" is overwritten with "2".
                metadata[nameof(Version)] = CurrentVersion.ToString(System.Globalization.CultureInfo.InvariantCulture);
                await Metadata.SetMetadataAsync(archive, metadata, this._Serializer).ConfigureAwait(false);
            }
        }
    }
}
