/*
 * Saves a project as a zip archive and loads it back. The archive holds several entries: a version
 * metadata entry, the encrypted project JSON, workflow history, an optional narrative report
 * document and diagram, playlists, and project map data. Before saving, each file, marker and
 * subclip node's paths are recorded relative to the project file, and the archive writes run one
 * at a time under a semaphore. Loading reads the version first, sends version 2 files to a
 * separate loader, and otherwise rewrites and upgrades the JSON before deserializing it and
 * restoring the side entries into the shared services. After loading, each node is pointed back at
 * an existing file, falling back to its saved relative path, and every file that cannot be found
 * becomes a message.
 */
using System.Collections.ObjectModel;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

using CommunityToolkit.Diagnostics;
using CommunityToolkit.Mvvm.Messaging;

using Microsoft.Extensions.Logging;

using INPUT.Collections;
using INPUT.Common.Utilities;
using INPUT.Interfaces;
using INPUT.Lib.Extensions;
using INPUT.Lib.Models;
using INPUT.Lib.Models.Framing;
using INPUT.Lib.NodeData;
using INPUT.Lib.Serialization;
using INPUT.Lib.Utilities;
using INPUT.Projects.Models;
using INPUT.Projects.v2;
using INPUT.Properties;
using INPUT.Serialization;
using INPUT.ViewModels.Mapping.ProjectMap;
using INPUT.ViewModels.Nodes;
using INPUT.ViewModels.Playlists;
using INPUT.ViewModels.Workflows;

namespace INPUT.Projects;

public partial class ProjectManager : IProjectManager, IProjectModifier, IDisposable
{
    #region Fields

    /// <summary>
    /// Name of the archive entry that holds the serialized project; ModifyProjectAsync also uses it
    /// to find that entry.
    /// </summary>
    private const string ProjectExtension = "project";
    private const string MetadataEntry = "metadata";
    private const string NarrativeReportDocxEntry = "narrativereportdocx";
    private const string NarrativeReportDiagramEntry = "narrativereportdiagram";
    private const string WorkflowHistoryEntry = "workflowhistory";
    private const string ProjectMapDataKey = "ProjectMapData";
    private const string FileRelativePathKey = "FileRelativePath";
    /// <summary>
    /// Holds the same text as FileRelativePathKey, so file and subclip paths are stored under one
    /// metadata name.
    /// </summary>
    private const string SubclipRelativePathKey = "FileRelativePath";
    private const string MarkerVideoPathRelativePathKey = "MarkerVideoPathRelativePath";
    private const string MarkerSourcePathRelativePathKey = "MarkerSourcePathRelativePath";
    private const string PlaylistsPathKey = "PlaylistsPath";
    /// <summary>
    /// Written to the metadata entry and to project.Version on save; a load rejects files with a
    /// higher version and upgrades files with a lower one.
    /// </summary>
    private const int CurrentProjectVersion = 11;

    private readonly IFileList _FileList;
    private readonly IPlaylists _Playlists;
    private readonly IProjectMapSaveData _ProjectMapSaveData;
    private readonly IMessenger _Messenger;
    private readonly ISerializer _Serializer;
    private readonly ILocalizer _StringLocalizer;
    /// <summary>
    /// Lazy, so the workflow history service is only created when a save or load first touches it.
    /// </summary>
    private readonly Lazy<IWorkflowHistory> _WorkflowHistory;
    private bool _DisposedValue;
    /// <summary>
    /// Single-slot semaphore that keeps the archive writes of the two save methods from running at
    /// the same time; it is released in finally blocks and disposed in Dispose.
    /// </summary>
    private readonly SemaphoreSlim _SyncLock = new SemaphoreSlim(1, 1);

    #endregion Fields

    #region Constructors

    public ProjectManager(
        IFileList fileList,
        IPlaylists playlists,
        ISerializer serializer,
        ILocalizer stringLocalizer,
        Lazy<IWorkflowHistory> workflowHistory,
        ILogger<ProjectManager> logger,
        IProjectMapSaveData projectMapSaveData,
        IMessenger messenger)
    {
        _FileList = fileList ?? throw new ArgumentNullException(nameof(fileList));
        _Playlists = playlists ?? throw new ArgumentNullException(nameof(playlists));
        _Serializer = serializer ?? throw new ArgumentNullException(nameof(serializer));
        _StringLocalizer = stringLocalizer ?? throw new ArgumentNullException(nameof(stringLocalizer));
        _WorkflowHistory = workflowHistory ?? throw new ArgumentNullException(nameof(workflowHistory));
        _ProjectMapSaveData = projectMapSaveData ?? throw new ArgumentNullException(nameof(projectMapSaveData));
        _Messenger = messenger ?? throw new ArgumentNullException(nameof(messenger));
        Logger = logger ?? throw new ArgumentNullException(nameof(logger));
    }

    #endregion Constructors

    #region Properties

    /// <summary>
    ///     Gets the logger instance.
    /// </summary>
    private ILogger Logger { get; }

    #endregion Properties

    #region Methods

    /// <summary>
    /// Unlike SaveProjectAsync, this does not copy the file list's groups into the project, so
    /// metadata is built from project.FileGroups as they already are. The path is assigned before
    /// metadata is built, so relative paths are computed against the new location, and it is not
    /// restored afterwards.
    /// </summary>
    public async Task<bool> SaveCourtProjectAsync(ProjectViewModel project, string path)
    {
        ArgumentNullException.ThrowIfNull(project);

        project.ProjectFilePath = path ?? throw new ArgumentNullException(nameof(path));

        // BeforeSaveMetadata returns true in every case shown, so the write always runs here.
        var success = false;
        if (BeforeSaveMetadata(project)) {
            await _SyncLock.WaitAsync().ConfigureAwait(false);
            try {
                // Both modified flags are cleared before the write. If SaveAsync throws, the flags
                // stay cleared and the exception propagates once the lock is released.
                project.IsModified = false;
                project.IsAutoSaveModified = false;

                if (await SaveAsync(project, path).ConfigureAwait(false)) {
                    success = true;
                }
            } finally {
                _SyncLock.Release();
            }
        }

        return success;
    }

    /// <summary>
    /// The old path and name are kept so an auto-save, which writes to a separate location, can
    /// hand them back afterwards. For example, a project at a user path that is auto-saved to a
    /// temp file keeps the user path, and only IsAutoSaveModified is cleared.
    /// </summary>
    public async Task<bool> SaveProjectAsync(ProjectViewModel project, string path, bool isAutoSave = false)
    {
        ArgumentNullException.ThrowIfNull(project);
        string? oldFilePath = project.ProjectFilePath;
        string? oldFileName = project.Name;
        // The new path is set before BeforeSave so the relative metadata paths are computed
        // against the file being written.
        project.ProjectFilePath = path ?? throw new ArgumentNullException(nameof(path));

        var success = false;
        if (BeforeSave(project)) {
            await _SyncLock.WaitAsync().ConfigureAwait(false);
            try {
                if (await SaveAsync(project, path).ConfigureAwait(false)) {
                    success = true;
                }
            } finally {
                _SyncLock.Release();
            }

            // Only a successful manual save marks the project unmodified; an auto-save leaves
            // IsModified for the next real save.
            if (success && !isAutoSave) {
                project.IsModified = false;
            }
        }

        if (isAutoSave) {
            project.IsAutoSaveModified = false;
        }

        if (isAutoSave) {
            // A project that had never been saved gets its empty path and its earlier name back. A
            // saved one keeps its name and regains only its path.
            if (string.IsNullOrEmpty(oldFilePath)) {
                project.ProjectFilePath = oldFilePath;
                project.Name = oldFileName;
            }
            else {
                project.ProjectFilePath = oldFilePath;
            }
        }
        else if (!success) {
            project.ProjectFilePath = oldFilePath;
        }

        return success;
    }

    /// <summary>
    /// LoadAsync returns null on any failure. AfterLoadAsync returns no messages for a null
    /// project, so the result then carries null plus whatever LoadAsync reported.
    /// </summary>
    public async Task<LoadProjectResult> LoadProjectAsync(FileInfo path)
    {
        ArgumentNullException.ThrowIfNull(path);
        var outputMessages = new List<Message>();
        var project = await LoadAsync(path.FullName, outputMessages).ConfigureAwait(false);
        var messages = await AfterLoadAsync(project!).ConfigureAwait(false);
        outputMessages.AddRange(messages);

        return new LoadProjectResult(project, outputMessages);
    }

    /// <summary>
    /// Make changes to a project file.
    /// </summary>
    public async Task ModifyProjectAsync(FileInfo file, Func<ProjectViewModel, Task> modifyAction)
    {
        // Opens the file exclusively in update mode so that only the project entry is rewritten
        // and the other entries stay as they are. The entry is only decrypted and deserialized: no
        // version check or JSON upgrade is applied, and the version metadata is left unchanged.
        await using var stream = file.Open(FileMode.Open, FileAccess.ReadWrite, FileShare.None);
        using var archive = new ZipArchive(stream, ZipArchiveMode.Update);

        var rootEntry = archive.GetEntry(ProjectExtension);
        // Throws when the archive has no project entry.
        Guard.IsNotNull(rootEntry);

        var project = await LoadProjectViewModelAsync(rootEntry, _Serializer).ConfigureAwait(false);

        await modifyAction(project).ConfigureAwait(false);

        // Writes back into the same entry, which SaveProjectViewModelAsync truncates first. The
        // archive is written to the file when it is disposed at the end of the method.
        await SaveProjectViewModelAsync(rootEntry, project, _Serializer).ConfigureAwait(false);
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    protected virtual void Dispose(bool disposing)
    {
        // Repeated calls do nothing after the first one; the semaphore is only disposed on the
        // explicit dispose path.
        if (!_DisposedValue) {
            if (disposing) {
                _SyncLock.Dispose();
            }

            _DisposedValue = true;
        }
    }

    #region Private Methods

    private bool BeforeSave(ProjectViewModel project)
    {
        // Snapshots the live file list's groups into the project, so the saved project reflects
        // what the list currently shows.
        project.FileGroups = _FileList.FileGroups.ToArray();
        return BeforeSaveMetadata(project);
    }

    private bool BeforeSaveMetadata(ProjectViewModel project)
    {
        // A null FileGroups yields an empty metadata array. The subclip and marker cases come
        // before the file case, so a node matching more than one type takes the first matching
        // arm.
        project.Metadata = (project.FileGroups ?? [])
            .SelectMany(x => x.GetSubNodes())
            .SelectMany(node => {
                return node switch {
                    SubclipInputNode subclipNode => GetMetadata(subclipNode, project),
                    MarkerInputNode markerNode => GetMetadata(markerNode, project),
                    FileInputNode fileNode => GetMetadata(fileNode, project),
                    _ => Array.Empty<ProjectMetadata>(),
                };
            })
            .ToArray();

        return true;
    }

    /// <summary>
    /// Returns filePath unchanged if it exists. Otherwise it takes the first metadata entry saved
    /// under this node key and name, makes it absolute against the project file path, and returns
    /// that if it exists. If neither exists, the original path is returned. This lets a project
    /// whose stale absolute paths no longer resolve find media through the relative path saved
    /// beside them.
    /// </summary>
    private static string ResolvePath(string filePath, object metadataKey, string name, ProjectViewModel project)
    {
        ArgumentNullException.ThrowIfNull(filePath);
        if (PathHelper.Exists(filePath)) {
            return filePath;
        }

        ProjectMetadata? projectMetadata = project.GetMetadata(metadataKey, name).FirstOrDefault();
        if (projectMetadata != null && projectMetadata.Value != null && project.ProjectFilePath != null) {
            string path = PathHelper.GetAbsolutePath(projectMetadata.Value.ToString() ?? string.Empty, project.ProjectFilePath ?? string.Empty);
            if (path != null && PathHelper.Exists(path)) {
                return path;
            }
        }

        return filePath;
    }

    /// <summary>
    /// One entry keyed by the node, holding the full path of the node's file made relative to the
    /// project file.
    /// </summary>
    private static List<ProjectMetadata> GetMetadata(FileInputNode fileNode, ProjectViewModel project)
    {
        var fileInfo = new FileInfo(fileNode.FilePath ?? string.Empty);
        return [
            new ProjectMetadata() {
                Key = fileNode,
                Name = "FileRelativePath",
                Value = PathHelper.GetRelativeFilePath(fileInfo.FullName, project.ProjectFilePath ?? string.Empty)
            },
        ];
    }

    /// <summary>
    /// Two entries: the marker's video path from SourceFilePath and its source path from
    /// OriginalFilePath. On load, the marker's Resolve reads back only the source-path entry.
    /// </summary>
    private static IEnumerable<ProjectMetadata> GetMetadata(MarkerInputNode markerNode, ProjectViewModel project) =>
        new List<ProjectMetadata> {
            new ProjectMetadata() {
                Key = markerNode,
                Name = "MarkerVideoPathRelativePath",
                Value = PathHelper.GetRelativeFilePath(markerNode.SourceFile.SourceFilePath ?? string.Empty, project.ProjectFilePath ?? string.Empty)
            },
            new ProjectMetadata() {
                Key = markerNode,
                Name = "MarkerSourcePathRelativePath",
                Value = PathHelper.GetRelativeFilePath(markerNode.SourceFile.OriginalFilePath ?? string.Empty, project.ProjectFilePath ?? string.Empty)
            },
        };

    /// <summary>
    /// Both entries are keyed by the same node and stored under the same name: the first holds the
    /// node's own file path, the second the subclip's source file path.
    /// </summary>
    private static IEnumerable<ProjectMetadata> GetMetadata(SubclipInputNode subclipNode, ProjectViewModel project) =>
        new List<ProjectMetadata> {
            new ProjectMetadata() {
                Key = subclipNode,
                Name = "FileRelativePath",
                Value = PathHelper.GetRelativeFilePath(subclipNode.FilePath ?? string.Empty, project.ProjectFilePath ?? string.Empty)
            },
            new ProjectMetadata() {
                Key = subclipNode,
                Name = "FileRelativePath",
                Value = PathHelper.GetRelativeFilePath(subclipNode.Subclip.SourceFilePath, project.ProjectFilePath ?? string.Empty)
            }
        };

    /// <summary>
    /// When the subclip's source node holds remote partner evidence data, no local file is looked
    /// for; the node is left in state None with a failed metadata status and no message.
    /// </summary>
    private IEnumerable<Message> Resolve(SubclipInputNode subclipNode, ProjectViewModel project)
    {
        var sourceNode = project.FileGroups?.SelectMany(x => x.GetSubNodes())
            .FirstOrDefault(x => x.Id == subclipNode.SourceId);
        if (sourceNode is INode node && node.GetData() is PartnerEvidenceRemoteNodeData) {
            subclipNode.State = InputNodeState.None;
            subclipNode.MetadataLoadStatus = MetadataLoadStatus.Fail;
            return [];
        }

        // Only a missing path is filled in, using the file of the node the subclip was cut from.
        subclipNode.FilePath ??= GetFilePath(subclipNode, project);
        // With no path, or a subclip lacking its source path, the node fails to load and the error
        // message carries the node's name.
        if (subclipNode is not null && (subclipNode.FilePath is null || subclipNode.Subclip is { SourceFilePath: null })) {
            subclipNode.State = InputNodeState.FailedToLoad;
            return [new Message(bvb.pvx(67634) + subclipNode.Name, MessageSeverity.Error)];
        }
        subclipNode!.FilePath = ResolvePath(subclipNode.FilePath!, subclipNode, "FileRelativePath", project);
        subclipNode.Subclip.SourceFilePath = ResolvePath(subclipNode.Subclip.SourceFilePath, subclipNode, "FileRelativePath", project);

        var subclip = subclipNode.Subclip;
        // Frames saved with the FFmpeg no-PTS sentinel have their timestamp cleared to null, so an
        // absent timestamp is represented one way after loading.
        foreach (var time in new INPUT.Lib.Models.Framing.Frame[] { subclip.InFrame, subclip.OutFrame, subclip.StartingFrame, subclip.EndingFrame, subclip.StartingKeyFrame }) {
            if (time.Pts == Norderio.Ffmpeg.Constants.NoPtsValue) {
                time.Pts = null;
            }
        }
        subclipNode.Subclip = subclip;

        // Only the node's own file is checked for existence here, not the subclip's source path.
        if (!PathHelper.Exists(subclipNode.FilePath)) {
            subclipNode.State = InputNodeState.FailedToLoad;
            return [Message.FileNotFound];
        }

        return [];
    }

    private IEnumerable<Message> Resolve(FileInputNode fileNode, ProjectViewModel project)
    {
        var results = new List<Message>();

        var mediaType = fileNode.AggregateInfo.MediaType;
        // The resolved path replaces both FilePath and OriginalFilePath.
        string path = ResolvePath(fileNode.FilePath, fileNode, "FileRelativePath", project);
        fileNode.FilePath = fileNode.OriginalFilePath = path;

        // Nodes with a media type are checked through PathHelper.Exists; nodes with type None must
        // be an existing plain file.
        bool missing = mediaType != AggregateMediaType.None
            ? !PathHelper.Exists(fileNode.FilePath)
            : !File.Exists(fileNode.FilePath);
        if (missing) {
            results.Add(Message.FileNotFound);
            fileNode.State = InputNodeState.FailedToLoad;
        }

        // For remote partner evidence nodes the messages are dropped, but a FailedToLoad state set
        // above remains on the node.
        if (fileNode.GetData() is PartnerEvidenceRemoteNodeData) {
            return [];
        }
        return results;
    }

    private IEnumerable<Message> Resolve(MarkerInputNode markerNode, ProjectViewModel project)
    {
        // Same remote partner evidence check as for subclips, looking up the marker's source node
        // among the groups' sub-nodes.
        var sourceNode = project.FileGroups?.SelectMany(x => x.GetSubNodes())
            .FirstOrDefault(x => x.Id == markerNode.SourceId);
        if (sourceNode is INode node && node.GetData() is PartnerEvidenceRemoteNodeData) {
            markerNode.State = InputNodeState.None;
            markerNode.MetadataLoadStatus = MetadataLoadStatus.Fail;
            return [];
        }

        List<Message> results = [];

        string? overridePath = null;
        var sourceFile = markerNode.SourceFile;
        if (sourceFile is not null) {
            // Only the source path is resolved, and it becomes the path checked for existence
            // below; SourceFilePath is left as loaded.
            sourceFile.OriginalFilePath = overridePath = ResolvePath(sourceFile.OriginalFilePath, markerNode, "MarkerSourcePathRelativePath", project);
        }

        // A marker without its own source frame takes the frame from its bitmap generation data,
        // and the no-PTS sentinel is cleared as for subclips.
        markerNode.SourceFrame ??= markerNode.BitmapGenerationData?.Frame;
        if (markerNode.SourceFrame != null) {
            if (markerNode.SourceFrame.Pts == Norderio.Ffmpeg.Constants.NoPtsValue) {
                markerNode.SourceFrame.Pts = null;
            }
        }

        if (!PathHelper.Exists(overridePath)) {
            markerNode.State = InputNodeState.FailedToLoad;
            results.Add(Message.FileNotFound);
        }

        return results;
    }

    private async Task<bool> SaveAsync(ProjectViewModel project, string path)
    {
        // FileMode.Create replaces any existing file at the path. The entries are then written in
        // the order below, and the method returns true unless a step throws.
        await using var stream = File.Open(path, FileMode.Create, FileAccess.Write, FileShare.None);
        using var archive = new ZipArchive(stream, ZipArchiveMode.Create);

        await SaveProjectMetadataAsync(project, archive).ConfigureAwait(false);
        await SaveWorkflowHistoryAsync(archive).ConfigureAwait(false);
        await SaveNarrativeReportAsync(archive).ConfigureAwait(false);
        await SavePlaylistsAsync(archive).ConfigureAwait(false);
        await SaveProjectMapDataAsync(archive).ConfigureAwait(false);

        return true;
    }

    /// <summary>
    /// The project itself goes under its own entry; the archive's metadata entry holds the format version.
    /// </summary>
    private async Task SaveProjectMetadataAsync(ProjectViewModel project, ZipArchive archive)
    {
        // The version is written as an invariant-culture string, so reading it back does not
        // depend on the current culture.
        await INPUT.Serialization.Metadata.SetMetadataAsync(archive, new() {
            [INPUT.Serialization.Metadata.VersionKey] = CurrentProjectVersion.ToString(System.Globalization.CultureInfo.InvariantCulture)
        }, _Serializer).ConfigureAwait(false);
        // Set before serialization, so the stored project JSON carries the current version.
        project.Version = CurrentProjectVersion;
        await SaveProjectViewModelAsync(archive.CreateEntry(ProjectExtension), project, _Serializer).ConfigureAwait(false);
    }

    private async Task SaveWorkflowHistoryAsync(ZipArchive archive)
    {
        // A null event list is saved as an empty history. This entry uses the injected serializer,
        // while playlists and the project map use BasicJsonSerializer.
        var history = new History(_WorkflowHistory.Value.Events ?? []);
        await WriteEncryptedAsync(archive, WorkflowHistoryEntry, _Serializer.Serialize(history)).ConfigureAwait(false);
    }

    /// <summary>
    /// The narrative report node of the file list is written back as the document and diagram entries it is loaded from.
    /// </summary>
    private async Task SaveNarrativeReportAsync(ZipArchive archive)
    {
        // Only the first narrative report node is saved, and nothing is written for it unless it
        // has document bytes. The diagram entry is added only when the diagram text is not null.
        var report = _FileList.GetAllInputNodes().OfType<NarrativeReportNode>().FirstOrDefault();
        if (report?.DocxData is not { Count: > 0 } docxData) {
            return;
        }

        await using (var stream = archive.CreateEntry(NarrativeReportDocxEntry).Open()) {
            await stream.WriteAsync(docxData.ToArray()).ConfigureAwait(false);
        }

        if (report.DiagramData is { } diagramData) {
            await using var writer = new StreamWriter(archive.CreateEntry(NarrativeReportDiagramEntry).Open());
            await writer.WriteAsync(diagramData).ConfigureAwait(false);
        }
    }

    private Task SavePlaylistsAsync(ZipArchive archive)
        => WriteEncryptedAsync(archive, PlaylistsPathKey, new BasicJsonSerializer().Serialize(_Playlists.GetSaveData()));

    private Task SaveProjectMapDataAsync(ZipArchive archive)
        => WriteEncryptedAsync(archive, ProjectMapDataKey, new BasicJsonSerializer().Serialize(_ProjectMapSaveData.GetProjectMapSaveData()));

    /// <summary>
    /// Each side entry is stored as UTF-8 text of the JSON after it passes through
    /// EncryptHelper.Encrypt; the matching loaders run EncryptHelper.Decrypt before parsing.
    /// </summary>
    private static async Task WriteEncryptedAsync(ZipArchive archive, string entryName, string json)
    {
        await using var writer = new StreamWriter(archive.CreateEntry(entryName).Open(), Encoding.UTF8);
        await writer.WriteAsync(EncryptHelper.Encrypt(json)).ConfigureAwait(false);
    }

    /// <summary>
    /// Points the loaded nodes at their files again (through the relative paths saved with the project) and gathers
    /// what could not be found.
    /// </summary>
    private Task<IEnumerable<Message>> AfterLoadAsync(ProjectViewModel project)
    {
        if (project is null) {
            return Task.FromResult(Enumerable.Empty<Message>());
        }

        // Uses the same type order as BeforeSaveMetadata. ToList runs every Resolve now, so node
        // states are updated before the already-completed task is returned.
        var messages = (project.FileGroups ?? [])
            .SelectMany(x => x.GetSubNodes())
            .SelectMany(node => node switch {
                SubclipInputNode subclipNode => Resolve(subclipNode, project),
                MarkerInputNode markerNode => Resolve(markerNode, project),
                FileInputNode fileNode => Resolve(fileNode, project),
                _ => Array.Empty<Message>(),
            })
            .ToList();
        return Task.FromResult<IEnumerable<Message>>(messages);
    }

    private async Task<ProjectViewModel?> LoadAsync(string path, IList<Message> outputMessages)
    {
        try {
            int version;
            // The archive is opened once just to read the version, and again below for the full
            // load.
            await using (var stream = File.OpenRead(path)) {
                using var archive = new ZipArchive(stream, ZipArchiveMode.Read);
                version = await INPUT.Serialization.Metadata.GetVersionAsync(archive, _Serializer).ConfigureAwait(false);
            }

            // Since 2 is below the current version, this branch is taken exactly when the version
            // is 2. That loader's result is returned directly, without the side-entry loading
            // below.
            if (version < CurrentProjectVersion && version == 2) {
                return await ProjectV2Loader.Load(path, null, null).ConfigureAwait(false);
            }

            await using (var stream = File.OpenRead(path)) {
                using var archive = new ZipArchive(stream, ZipArchiveMode.Read);

                ProjectViewModel? project;
                // A missing project entry passes a null stream to the reader, which throws; the
                // catch below turns that into a null result.
                using (var reader = new StreamReader(archive.GetEntry(ProjectExtension)?.Open()!, Encoding.UTF8)) {
                    version = await INPUT.Serialization.Metadata.GetVersionAsync(archive, _Serializer).ConfigureAwait(false);
                    // A file from a newer format is refused with an error message naming the path
                    // and the application title.
                    if (version > CurrentProjectVersion) {
                        outputMessages.Add(new Message(bvb.pvx(68158) + path + bvb.pvx(68152) + AssemblyEx.GetAssemblyTitle(), MessageSeverity.Error));
                        return null;
                    }

                    // The JSON is decrypted, then passes through fixed rewrites. The upgrade step
                    // runs only for older versions, so the rewrites before it see the file's own
                    // format and those after it see the upgraded one.
                    string json = await reader.ReadToEndAsync().ConfigureAwait(false);
                    json = EncryptHelper.Decrypt(json);
                    json = ProjectFileUpdater.UpdateJson(json, bvb.pvx(68177), bvb.pvx(68172));
                    json = ProjectFileUpdater.UpdateJson(json, bvb.pvx(68216), bvb.pvx(68192));
                    if (version < CurrentProjectVersion) {
                        json = ProjectFileUpdater.UpgradePreviousVersionToCurrentVersion(json, version);
                    }
                    json = ProjectFileUpdater.UpdateJson(json, bvb.pvx(68244), bvb.pvx(68300));
                    json = ProjectFileUpdater.UpdateJson(json, bvb.pvx(68333), bvb.pvx(68897));
                    // The regex replacements insert the current assembly-qualified names of the
                    // two collection types, so the deserializer resolves them to types that exist
                    // in this build.
                    json = Regex.Replace(json, bvb.pvx(68987), bvb.pvx(68616) + typeof(ObservableCollection<BaseInputNode>).AssemblyQualifiedName + bvb.pvx(68657));
                    json = Regex.Replace(json, bvb.pvx(68658), bvb.pvx(68616) + typeof(ConcurrentCollection<BaseInputNode>).AssemblyQualifiedName + bvb.pvx(68657));

                    project = _Serializer.Deserialize<ProjectViewModel>(json);
                    if (project != null) {
                        // The path is set so relative metadata resolves against the file actually
                        // opened. Version keeps the file's own version, not the current one.
                        project.ProjectFilePath = path;
                        project.Version = version;
                    }
                }

                // The report is loaded first because it may append a group to FileGroups, which
                // the project map and playlist loaders then search. These loaders run even when
                // the project deserialized to null.
                await LoadNarrativeReportAsync(archive, project).ConfigureAwait(false);
                await LoadWorkflowHistoryAsync(archive).ConfigureAwait(false);
                await LoadProjectMapDataAsync(archive, project).ConfigureAwait(false);
                await LoadPlaylistsAsync(archive, project).ConfigureAwait(false);

                Logger.LogDebug(bvb.pvx(68800), path);
                return project;
            }
        } catch (Exception ex) {
            Logger.LogError(ex, "Error resolving {filePath}", path);
            return null;
        }
    }

    private async Task LoadWorkflowHistoryAsync(ZipArchive archive)
    {
        // A missing entry leaves the current history as it is; events are replaced only when the
        // stored history deserializes with a non-null list.
        var entry = archive.GetEntry(WorkflowHistoryEntry);
        if (entry is null) {
            return;
        }

        using var reader = new StreamReader(entry.Open());
        string h = await reader.ReadToEndAsync().ConfigureAwait(false);
        h = EncryptHelper.Decrypt(h);
        h = ProjectFileUpdater.UpdateJson(h, bvb.pvx(67723), bvb.pvx(67763));
        h = Regex.Replace(h, bvb.pvx(67751), bvb.pvx(68469) + typeof(ConcurrentCollection<BaseInputNode>).AssemblyQualifiedName + bvb.pvx(68450));
        var history = _Serializer.Deserialize<History>(h);

        if (history?.Events != null) {
            _WorkflowHistory.Value.Events = history.Events;
        }
    }

    private async Task LoadPlaylistsAsync(ZipArchive archive, ProjectViewModel? project)
    {
        var entry = archive.GetEntry(bvb.pvx(68528));
        if (entry is null) {
            return;
        }

        using var reader = new StreamReader(entry.Open());
        string subclipFilesListJson = await reader.ReadToEndAsync().ConfigureAwait(false);
        subclipFilesListJson = EncryptHelper.Decrypt(subclipFilesListJson);

        // Content that is null, empty or not a JSON array is treated as an empty playlist list.
        if (subclipFilesListJson is null || subclipFilesListJson.Length < 1 || subclipFilesListJson[0] != '[') {
            subclipFilesListJson = "[]";
        }

        var playlists = new BasicJsonSerializer().Deserialize<IReadOnlyList<IPlaylists.Playlist>>(subclipFilesListJson);
        if (playlists != null) {
            // Nodes are indexed by id with a lookup, so duplicate ids are all kept for the
            // playlist service to use.
            var nodesById = (project?.FileGroups?.GetAllDescendants() ?? Array.Empty<IInputNode>())
                .OfType<BaseInputNode>()
                .ToLookup(x => x.Id);
            _Playlists.LoadFromSaveData(playlists, nodesById);
        }
    }

    private async Task LoadProjectMapDataAsync(ZipArchive archive, ProjectViewModel? project)
    {
        var entry = archive.GetEntry(bvb.pvx(68515));
        if (entry is null) {
            return;
        }

        using var reader = new StreamReader(entry.Open());
        string projectMapDataJson = await reader.ReadToEndAsync().ConfigureAwait(false);
        projectMapDataJson = EncryptHelper.Decrypt(projectMapDataJson);

        var projectMapSaveData = new BasicJsonSerializer().Deserialize<ProjectMapSaveData>(projectMapDataJson);
        if (projectMapSaveData is not null) {
            // Populate the InputNodes from the associated project files.
            foreach (var saveDataCamera in projectMapSaveData.Cameras) {
                var allNodes = (project?.FileGroups ?? [])
                    .GetAllDescendants()
                    .Where(n => saveDataCamera.InputNodeIds.Contains(n.Id));
                var videoStreamNodes = allNodes
                    .Aggregate(new HashSet<StreamInputNode>(), (set, node) => {
                        IEnumerable<StreamInputNode> streams = node switch {
                            StreamInputNode stream => [stream],
                            FileInputNode file => [.. file.Streams.Where(s => s.Stream.IsVideo)],
                            _ => [],
                        };
                        set.AddRange(streams);
                        return set;
                    });
                saveDataCamera.InputNodes = videoStreamNodes.ToList();
            }

            _ProjectMapSaveData.SetProjectMapSaveData(projectMapSaveData);
        }
    }

    private async Task LoadNarrativeReportAsync(ZipArchive archive, ProjectViewModel? project)
    {
        byte[]? docxData = null;
        string? diagramData = null;

        var docxEntry = archive.GetEntry(NarrativeReportDocxEntry);
        if (docxEntry != null) {
            // The document is read in one call sized by the entry's uncompressed length.
            long length = docxEntry.Length;
            await using var stream = docxEntry.Open();
            using var reader = new BinaryReader(stream, Encoding.UTF8);
            docxData = reader.ReadBytes((int)length);
        }

        var diagramEntry = archive.GetEntry(NarrativeReportDiagramEntry);
        if (diagramEntry != null) {
            await using var stream = diagramEntry.Open();
            using var reader = new StreamReader(stream);
            diagramData = await reader.ReadToEndAsync().ConfigureAwait(false);
        }

        // The report is only rebuilt when there are document bytes; a diagram without a document
        // is ignored.
        if (docxData is null || docxData.Length == 0) {
            return;
        }

        string groupName = _StringLocalizer.GetString(LocalizationKey.FileList_Reports_Text);
        // The reports group is matched by its localized name, so the match depends on the current
        // UI language. Without a match, a new group is created and appended; when FileGroups is
        // null, the conditional concat leaves it null and the new group is not attached.
        var fileGroup = project?.FileGroups?.FirstOrDefault(x => groupName == x.Name);
        if (fileGroup is null) {
            fileGroup = new FileGroupInputNode(groupName, null);
            if (project != null) {
                // Add the reports group to the end of the list.
                project.FileGroups = project.FileGroups?.Concat(new[] { fileGroup }).ToArray();
            }
        }

        fileGroup.Children.Add(new NarrativeReportNode() {
            Name = _StringLocalizer.GetString(LocalizationKey.Project_NarrativeReportNode_DefaultName_Text),
            DocxData = docxData,
            DiagramData = diagramData,
            ImageVideoAssets = project?.ImageVideoAssets ?? [],
        });
    }

    /// <summary>
    /// Searches all descendants for the node whose id equals the subclip's SourceId. It returns
    /// that file node's path or, for a stream node, its parent file's path; any other match or no
    /// match gives null.
    /// </summary>
    internal static string? GetFilePath(SubclipInputNode subclipNode, ProjectViewModel project)
    {
        var sourceNode = project.FileGroups?
            .GetAllDescendants()
            .FirstOrDefault(x => x.Id == subclipNode.SourceId);

        var filePath = sourceNode switch {
            FileInputNode fileNode => fileNode.FilePath,
            StreamInputNode streamNode => streamNode.FileNode.FilePath,
            _ => null
        };
        return filePath;
    }

    /// <summary>
    /// Only decrypts and deserializes, with no version check or JSON updates. Guard throws if the
    /// result is null.
    /// </summary>
    internal static async Task<ProjectViewModel> LoadProjectViewModelAsync(ZipArchiveEntry entry, ISerializer serializer)
    {
        using var reader = new StreamReader(entry.Open(), Encoding.UTF8);
        var json = await reader.ReadToEndAsync().ConfigureAwait(false);
        json = EncryptHelper.Decrypt(json);
        var projectVm = serializer.Deserialize<ProjectViewModel>(json);
        Guard.IsNotNull(projectVm);
        return projectVm;
    }

    private static async Task SaveProjectViewModelAsync(ZipArchiveEntry entry, ProjectViewModel project, ISerializer serializer)
    {
        var entryStream = entry.Open();
        // In update mode the entry opens with its old content, so its length is cut to zero first;
        // otherwise a shorter JSON would leave old trailing bytes in the entry.
        entryStream.SetLength(0);
        using var writer = new StreamWriter(entryStream, Encoding.UTF8);

        string json = serializer.Serialize(project);
        json = EncryptHelper.Encrypt(json);
        await writer.WriteAsync(json).ConfigureAwait(false);
    }

    #endregion Private Methods

    #endregion Methods
}
