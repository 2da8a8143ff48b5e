/*
 * Builds and maintains the file list, a list of top-level groups that each hold file, component
 * and stream nodes, and keeps it in step with the messenger and the file loader. Dropped or added
 * paths are split into zip archives and other paths, aggregated into groups, appended to
 * FileGroups and handed to the loader. The loader's metadata and file-loaded events then swap file
 * nodes for wrapper nodes at the same position in their group. One _SelectionModel instance is
 * shared with the tree and data-grid view models, so selection edits here show in both. Messenger
 * and loader subscriptions exist only between RegisterAll and UnregisterAll, and the remote-node
 * methods drop them for the duration of their work.
 */
using System.Diagnostics;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Converters;
using INPUT.Interfaces;
using INPUT.Lib;
using INPUT.Lib.Extensions;
using INPUT.Lib.Messages;
using INPUT.Lib.Models;
using INPUT.Lib.NodeData;
using INPUT.Lib.CalreroParser;
using INPUT.Lib.Utilities;
using INPUT.Messages;
using INPUT.Models;
using INPUT.Services;
using INPUT.ViewModels.Cases;
using INPUT.ViewModels.Tabs;
using INPUT.ViewModels.Nodes;
using INPUT.ViewModels.Workflows;
using Microsoft.Extensions.Logging;
using INPUT.Lib.FileList;

namespace INPUT.ViewModels.FileList;

public partial class FileListViewModel : ObservableRecipient
    , IFileList
    , IRecipient<ItemsReorderedMessage>
    , IRecipient<SendOutputToInputFileGroupMessage>
    , IRecipient<RequestInterrogateMessage>
    , IRecipient<AddFileMessage>
    , IRecipient<AddNodeMessage>
    , IRecipient<NodeExpandedMessage>
    , IRecipient<ProjectLoadedMessage>
    , IRecipient<InterrogateStateChangedMessage>
    , IRecipient<NodeSettingsUpdated>
    , IRecipient<RemoveSelectedItemsMessage>
    , IRecipient<FileListPathsDropped>
    , IRecipient<ExportSelectedItemsMessage>
    , IRecipient<ExportImageSequenceMessage>
    , IRecipient<UpdateWithLoadedFramesMessage>
    , IRecipient<RemoveNodeMessage>
    , IRecipient<RequestInterrogateParentMessage>
    , IRecipient<UnselectNodesMessage>
    , IRecipient<SelectNodesMessage>
    , IRecipient<AddRemoteFileNodesToFileListMessage>
    , IRecipient<ReplaceRemoteFileNodesMessage>
    , IRecipient<UploadSelectedItemsMessage>
    , IRecipient<SearchFilterChangedMessage>
{
    /// <summary>
    /// The four loader events are attached in RegisterAll and detached in UnregisterAll. New file
    /// nodes are passed to the loader once they sit in a group.
    /// </summary>
    private readonly IFileLoader _FileLoader;
    private readonly ILogger _Logger;

    /// <summary>
    /// Rebuilds the selection collection from the group's direct children only, not from nested
    /// nodes. Group nodes are dropped, and so are file nodes whose metadata load ended as
    /// LoadedNotFound. For example, children [loaded file A, file B LoadedNotFound, subgroup G,
    /// stream S] give [A, S].
    /// </summary>
    public void Receive(
        ItemsReorderedMessage m)
    {
        var nodes = m
            .Group!
            .Children
            .OfType<IInputNode>()
            .Where(x =>
            {
                // File nodes are tested first, so they are judged only by load status. Every other
                // node is kept unless it is a group.
                if (x is BaseFileInputNode f)
                {
                    return f.MetadataLoadStatus != Lib.Models.MetadataLoadStatus.LoadedNotFound;
                }

                return x is not FileGroupInputNode;
            });
        // The Where sequence is passed unevaluated, so the filter runs whenever the selection
        // model enumerates it.
        _SelectionModel.TryChangeCollection(nodes);
    }

    public void Receive(
        SendOutputToInputFileGroupMessage m)
    {
        // Each node is mapped through GetLikeGroup, and nodes with no matching group are dropped.
        // Unlike the path-based routes, nothing is sent to the file loader here.
        var groups = GetGroupsFromNodes(m.Nodes);
        AddGroups(groups);
    }

    /// <summary>
    /// Creates one group per archive, named after the file name with its extension and marked
    /// active. All archives are processed concurrently. For "cases/clips.zip" the group starts as
    /// "clips.zip", and AddFilesFromZipFile later renames it "clips" and clears IsActive.
    /// </summary>
    private async Task AddZipFilePaths(IList<string> zipPaths)
    {
        await Task
            .WhenAll(
                zipPaths
                    .Select(path => (path, group: new FileGroupInputNode(Path.GetFileName(path))
                    {
                        IsActive = true
                    }))
                    .Select(
                        async item =>
                        {
                            // The group is appended before its contents are aggregated, so it
                            // shows at once. If the archive yields no items, AddFilesFromZipFile
                            // removes it again.
                            AddGroups(item.group);

                            await AddFilesFromZipFile(item.path, item.group);
                        })
                )
            .ConfigureAwait(false);
    }

    /// <summary>
    /// True only when PathHelper resolves the path to a FileInfo and the detector recognises it as
    /// a zip. Directories and paths that cannot be resolved give false.
    /// </summary>
    private bool PathIsZipFile(
        string path) =>
        PathHelper.TryGetInfo(path, out var info)
            && info is FileInfo fileInfo
            && _ZipDetector.IsZipFile(fileInfo);

    /// <summary>
    /// Zip archives are handled first, each becoming its own group. The remaining paths are
    /// aggregated together, converted to groups and appended, after which captions are checked and
    /// the files are queued on the loader. For [x.zip, a.mp4, b.wav], x.zip gets its own group and
    /// [a.mp4, b.wav] go to the aggregator. IsLoading is cleared in the finally block on every
    /// exit, including exceptions.
    /// </summary>
    public async Task AddFilePaths(FileGroupInputNode? group, int index, IList<string> paths)
    {
        try
        {
            // An empty list returns at once. The finally block clears IsLoading again, which is
            // harmless.
            if (paths.Count is 0)
            {
                IsLoading = false;
                return;
            }

            // Each path is probed once here. Materialising the list gives a fixed set for the
            // Contains test below.
            var zipPaths = paths.Where(PathIsZipFile).ToList();

                if (zipPaths.Count > 0)
                {
                    await AddZipFilePaths(zipPaths);

                    // Zip paths are filtered out by string equality, so [x.zip, a.mp4] leaves
                    // [a.mp4], and a zip path listed twice is removed both times.
                    paths = paths.Where(x => !zipPaths.Contains(x)).ToList();
                }

                // Every path was an archive, so there is nothing left to aggregate.
                if (paths.Count == 0)
                {
                    return;
                }

                var result = await _FileAggregator.AggregateFiles(paths);

                // With zero aggregated items nothing is added or removed, so a drop that yields
                // nothing leaves any empty default group in place.
                if (result.Items.Count > 0)
                {
                    // ToGroups yields an async sequence. Collecting it into a list lets the groups
                    // be enumerated several times below without converting them again.
                    var groups = await _AggregatorConverter
                        .ToGroups(result)
                        .ToListAsync();

                    // FileGroups is copied with ToList before removing. Removing from the list
                    // while the lazy Where sequence enumerates it would throw.
                    var userGroups = FileGroups
                        .Where(g => g.Name == DefaultGroupName && g.Children.Count == 0);

                    // Only groups that have the default name and no children are removed. A
                    // default group that already holds files stays.
                    userGroups
                        .ToList()
                        .ForEach(
                        g =>
                        {
                            FileGroups.Remove(g);
                        });

                    // The aggregated groups replace an empty default group, if any. Other groups,
                    // including any zip groups added above, are kept.
                    AddGroups(groups);

                    // Looks through the newly added groups for closed-caption data.
                    DisplayClosedCaptionsDialog(groups);
                    // The file nodes returned by GetAllInputNodes for every new group are
                    // collected into a list before being queued on the loader.
                    SendNewFilesToFileLoader([.. groups.SelectMany(g => g.GetAllInputNodes()).OfType<BaseFileInputNode>()]);
                }
        }
        finally
        {
            IsLoading = false;
        }
    }

    /// <summary>
    /// Only stores the services and wires the view models. Messenger and loader subscriptions are
    /// made later, in OnActivated.
    /// </summary>
    public FileListViewModel(
        FileListTreeViewModel treeViewModel,
        FileListDataGridViewModel dataGridViewModel,
        IWindowService windowService,
        IFileLoader fileLoader,
        IRotationDriver rotationDriver,
        ITranscribeService transcribeService,
        ILogger<FileListViewModel> logger,
        IProjectTreeService projectTreeService,
        IMediaView mediaView,
        IAggregatorConverter aggregatorConverter,
        IFileAggregator fileAggregator,
        ICryptographyVerifier cryptographyVerifier,
        IZipDetector zipDetector)
    {
        _FileLoader = fileLoader;
        _WindowService = windowService;
        _RotationDriver = rotationDriver;
        _TranscribeService = transcribeService;
        _ProjectTreeService = projectTreeService;
        _CryptographyVerifier = cryptographyVerifier;
        _Logger = logger;
        _MediaView = mediaView;
        _AggregatorConverter = aggregatorConverter;
        _FileAggregator = fileAggregator;
        _ZipDetector = zipDetector;

        DataGridViewModel = dataGridViewModel;

        TreeViewModel = treeViewModel;
        // The tree and the data grid receive the same selection model instance, so SelectedNodes
        // and Selected reflect a selection made in either view.
        treeViewModel.SelectionModel = _SelectionModel;

        dataGridViewModel.SelectionModel = _SelectionModel;
    }

    /// <summary>
    /// Raised by OnListStateChange(true), and directly by the project-loaded handler after it
    /// clears the list.
    /// </summary>
    public EventHandler<EventArgs>? ListCountChanged { get; set; }

    public EventHandler<FileLoaderKeysArgs>? FileLoaderKeySet { get; set; }

    /// <summary>
    /// The list that FileGroups returns. Replacing Groups, as the project-loaded handler does,
    /// changes which list every later FileGroups access reaches.
    /// </summary>
    public List<FileGroupInputNode>
        Groups { get; set; } = [];

    /// <summary>
    /// Recomputed on every read. It counts the non-group nodes that GetSubNodes returns for each
    /// top-level group, so subgroups themselves are not counted.
    /// </summary>
    public int ListCount =>
        FileGroups
        .SelectMany(g => g.GetSubNodes())
        .Where(x => x is not FileGroupInputNode)
        .Count();

    [ObservableProperty]
    public partial bool IsLoading { get; set; }

    [ObservableProperty]
    public partial bool IsListening { get; set; }

    /// <summary>
    /// Includes selected group nodes. Selected below is the same sequence with groups removed.
    /// </summary>
    public IEnumerable<IInputNode>
        SelectedNodes => _SelectionModel
            .SelectedItems
            .OfType<IInputNode>();

    public IEnumerable<IInputNode>
        Selected => _SelectionModel
            .SelectedItems
            .OfType<IInputNode>()
            .Where(x => x is not FileGroupInputNode);

    public List<FileGroupInputNode>
        FileGroups => Groups;

    /// <summary>
    /// Only notifies listeners. A false argument raises nothing.
    /// </summary>
    private void OnListStateChange(
        bool changed)
    {
        if (changed)
        {
            ListCountChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// Activation is passed on to the tree and grid view models, then this instance subscribes to
    /// its message types and loader events. The SelectNodesMessage handler checks IsActive and
    /// ignores messages while it is false.
    /// </summary>
    protected override void OnActivated()
    {
        IsActive = true;

        TreeViewModel.IsActive = true;
        DataGridViewModel.IsActive = true;

        RegisterAll();
    }

    /// <summary>
    /// Mirrors OnActivated: children are deactivated first, then every subscription is removed.
    /// </summary>
    protected override void OnDeactivated()
    {
        IsActive = false;

        TreeViewModel.IsActive = false;
        DataGridViewModel.IsActive = false;

        UnregisterAll();
    }

    /// <summary>
    /// Touches only the selection. The node stays in its group. The first selected stream node
    /// whose Stream equals the argument is deselected, and nothing happens if none matches.
    /// </summary>
    public void RemoveNodesAssociatedWithMainWindowComponentChannelStream(
        Lib.Models.Stream stream)
    {
        if (_SelectionModel.SelectedItems.OfType<StreamInputNode>().FirstOrDefault(s => s.Stream.Equals(stream)) is { } streamNode)
        {
            _SelectionModel.Remove(streamNode);
        }
    }

    /// <summary>
    /// Appends at the end with no duplicate check, so display order follows insertion order.
    /// </summary>
    public void AddNodes(ObservableRangeCollection<FileGroupInputNode> nodes)
    {
        FileGroups.AddRange(nodes);
    }

    /// <summary>
    /// Searches only the direct children of each top-level group. Nested nodes and the top-level
    /// groups themselves are not removed by this method. The sequence is walked once per group, so
    /// a lazy argument is evaluated repeatedly.
    /// </summary>
    public void RemoveNodes(IEnumerable<BaseInputNode> nodesToDelete)
    {
        foreach (var g in FileGroups)
        {
            nodesToDelete.ForEach(n =>
            {
                g.Children.Remove(n);
            });
        }
    }

    /// <summary>
    /// Appends the groups after the existing ones, with no duplicate check.
    /// </summary>
    public void AddGroups(IEnumerable<FileGroupInputNode> nodes)
    {
        FileGroups.AddRange(nodes);
    }

    public void Receive(AddFileMessage message)
    {
        // A message without a target group, or with a null or empty path list, is ignored.
        if (message.Group is not { } g)
        {
            return;
        }

        if (message.Paths is { Count: > 0 })
        {
            // The task is discarded. The handler returns before any file is added, and an
            // exception stays on the discarded task.
            _ = AddFilePaths(g, message.Index, message.Paths);

            return;
        }
    }

    /// <summary>
    /// Unlike the add-file handler, there is no null or empty check here. AddFilePaths handles a
    /// zero count itself.
    /// </summary>
    public void Receive(FileListPathsDropped message)
    {
        #pragma warning disable MVVMTK0034
        _ = AddFilePaths(message.Group, message.Index, message.Paths);
        #pragma warning restore MVVMTK0034
    }

    public void Receive(
        ExportSelectedItemsMessage m)
    {
        // The dialog's starting folder is the parent directory of the first file node found among
        // the top-level groups' direct children, with groups checked in list order. For a first
        // file at C:\cases\a\clip.mp4 it is C:\cases\a.
        string? pathStr = null;

        foreach (var group in FileGroups)
        {
            if (pathStr is null && group.Children.OfType<BaseFileInputNode>().FirstOrDefault() is { } node)
            {
                pathStr = Directory.GetParent(node.FilePath)!.FullName;
            }
        }

        // When no group has a file child, the export ends before any dialog opens.
        if (pathStr is null)
        {
            return;
        }

        // ExportSubset collects the selected nodes and runs this callback synchronously. The
        // callback opens a save dialog filtered to zip archives, with "export" as the default
        // name.
        ExportSubset(
            nds =>
            {
                _WindowService
                    .ShowSaveFileDialog(
                        initialDirectory: pathStr,
                        filter: "Zip Archive|*.zip",
                        filename: "export",
                        onFileOk: OnExportPathChosen);

                void OnExportPathChosen(string path)
                {
                }
            });
    }

    /// <summary>
    /// The file nodes are resolved from the items, then the remote service is fetched once and
    /// disposed when the method ends. Files are uploaded one after another, and every successful
    /// evidence id is collected for a single URL that opens in the shell. Failed uploads are
    /// skipped, so with three files and two successes the URL covers two ids.
    /// </summary>
    public async Task UploadSelection(IList<IInputNode> items, bool newCaseNewCollection, bool replaceExisting)
    {
        // An empty result ends the method before any credentials are refreshed.
        var files = GetFileNodesFromViewModels(items);

        if (files.Count == 0)
        {
            return;
        }

        // Optimisation: store these options to prevent prompting the user on each upload
        var persistedOptions = new Dictionary<FileInputNode, EvidenceUploadOptions>();

        using var remoteService = await RefreshCredentialsAndGetRemoteService();

        // When no remote service is available, the method returns without uploading anything.
        if (remoteService is null)
        {
            return;
        }

        var evidenceIds = new List<string>();
        foreach (var file in files)
        {
            // Every resolved file must be a FileInputNode. The helper is the only guard on that.
            ArgumentHelper.ThrowIfNot(file is FileInputNode);

            // Null when the file's parent is not a clip node.
            var clipNode = file.Parent as ClipInputNode;

            // The same persistedOptions dictionary is passed on every iteration, so choices
            // recorded for one file can be reused for later ones.
            var evidenceIdResult = await UploadHelper.UploadContentNode(file, new UploadOptions(replaceExisting), newCaseNewCollection, clipNode, persistedOptions, remoteService);
            if (evidenceIdResult.IsSuccess)
            {
                evidenceIds.Add(evidenceIdResult.Value);
            }
        }

        var urlResult = await remoteService.ConstructEvidenceUrl(evidenceIds);

        if (urlResult.IsSuccess)
        {
            try
            {
                // UseShellExecute set to true makes the operating system open the URL with its
                // default handler. Without it, Process.Start would try to run the URL as an
                // executable.
                var info = new ProcessStartInfo
                {
                    FileName = urlResult.Value.ToString(),
                    UseShellExecute = true
                };

                System.Diagnostics.Process.Start(info);
            }
            catch (Exception ex)
            {
                // A failure to open the browser is only logged. The uploads have already finished.
                _Logger.LogError(ex.ToString());
            }
        }
    }

    public void Receive(
        UploadSelectedItemsMessage message)
    {
        // The spread copies the current non-group selection into a list, so selection changes
        // during the upload do not affect it.
        _ = UploadSelection([.. Selected], newCaseNewCollection: false, replaceExisting: message.ReplaceExisting);
    }

    public void Receive(SearchFilterChangedMessage message)
    {
        // The tree and the data grid receive the same filter value so that both views show the
        // same subset.
        UpdateFilter(TreeViewModel);
        UpdateFilter(DataGridViewModel);

        void UpdateFilter(ISearchFilter receiver)
        {
            receiver.SearchFilter = message.Value;
        }
    }

    /// <summary>
    /// Registers one handler for each message type the class declares as a recipient, then attaches
    /// the loader events. A call must be followed by UnregisterAll before the next one: the toolkit
    /// messenger rejects a second registration of the same recipient and message type, and each
    /// extra += would run the loader handlers once more per event.
    /// </summary>
    private void RegisterAll()
    {
        Messenger.Register<
                FileListViewModel, ItemsReorderedMessage>(this);
        Messenger.Register<
                FileListViewModel, SendOutputToInputFileGroupMessage>(this);
        Messenger.Register<
                FileListViewModel, RequestInterrogateMessage>(this);
        Messenger.Register<
                FileListViewModel, AddFileMessage>(this);
        Messenger.Register<
                FileListViewModel, AddNodeMessage>(this);
        Messenger.Register<
                FileListViewModel, NodeExpandedMessage>(this);
        Messenger.Register<
                FileListViewModel, ProjectLoadedMessage>(this);
        Messenger.Register<
                FileListViewModel, InterrogateStateChangedMessage>(this);
        Messenger.Register<
                FileListViewModel, NodeSettingsUpdated>(this);
        Messenger.Register<
                FileListViewModel, RemoveSelectedItemsMessage>(this);
        Messenger.Register<
                FileListViewModel, FileListPathsDropped>(this);
        Messenger.Register<
                FileListViewModel, ExportSelectedItemsMessage>(this);
        Messenger.Register<
                FileListViewModel, ExportImageSequenceMessage>(this);
        Messenger.Register<
                FileListViewModel, UpdateWithLoadedFramesMessage>(this);
        Messenger.Register<
                FileListViewModel, RemoveNodeMessage>(this);
        Messenger.Register<
                FileListViewModel, RequestInterrogateParentMessage>(this);
        Messenger.Register<
                FileListViewModel, SelectNodesMessage>(this);
        Messenger.Register<
                FileListViewModel, UnselectNodesMessage>(this);
        Messenger.Register<
                FileListViewModel, AddRemoteFileNodesToFileListMessage>(this);
        Messenger.Register<
                FileListViewModel, ReplaceRemoteFileNodesMessage>(this);
        Messenger.Register<
                FileListViewModel, UploadSelectedItemsMessage>(this);
        Messenger.Register<
                FileListViewModel, SearchFilterChangedMessage>(this);

        // These handlers run on the loader's events, so the subscriptions last only as long as the
        // registration.
        _FileLoader.OnMetadataLoaded += FileLoader_OnMetadataLoaded;
        _FileLoader.OnFileLoaded += FileLoader_OnFileLoaded;
        _FileLoader.OnProgressReported += FileAnalyser_OnAnalysisProgress;
        _FileLoader.OnListenExit += FileAnalyser_OnListenExit;
    }

    /// <summary>
    /// Removes every registration made by RegisterAll, in the same grouping, so the two stay
    /// symmetric.
    /// </summary>
    private void UnregisterAll()
    {
        Messenger.Unregister<ItemsReorderedMessage>(this);
        Messenger.Unregister<SendOutputToInputFileGroupMessage>(this);
        Messenger.Unregister<RequestInterrogateMessage>(this);
        Messenger.Unregister<AddFileMessage>(this);
        Messenger.Unregister<AddNodeMessage>(this);
        Messenger.Unregister<NodeExpandedMessage>(this);
        Messenger.Unregister<ProjectLoadedMessage>(this);
        Messenger.Unregister<InterrogateStateChangedMessage>(this);
        Messenger.Unregister<NodeSettingsUpdated>(this);
        Messenger.Unregister<RemoveSelectedItemsMessage>(this);
        Messenger.Unregister<FileListPathsDropped>(this);
        Messenger.Unregister<ExportSelectedItemsMessage>(this);
        Messenger.Unregister<ExportImageSequenceMessage>(this);
        Messenger.Unregister<UpdateWithLoadedFramesMessage>(this);
        Messenger.Unregister<RemoveNodeMessage>(this);
        Messenger.Unregister<RequestInterrogateParentMessage>(this);
        Messenger.Unregister<SelectNodesMessage>(this);
        Messenger.Unregister<UnselectNodesMessage>(this);
        Messenger.Unregister<AddRemoteFileNodesToFileListMessage>(this);
        Messenger.Unregister<ReplaceRemoteFileNodesMessage>(this);
        Messenger.Unregister<UploadSelectedItemsMessage>(this);
        Messenger.Unregister<SearchFilterChangedMessage>(this);

        _FileLoader.OnMetadataLoaded -= FileLoader_OnMetadataLoaded;
        _FileLoader.OnProgressReported -= FileAnalyser_OnAnalysisProgress;
        _FileLoader.OnFileLoaded -= FileLoader_OnFileLoaded;
        _FileLoader.OnListenExit -= FileAnalyser_OnListenExit;
    }

    /// <summary>
    /// Picks the target group, creates file nodes concurrently from the flattened input, adds them
    /// once all creations finish, hashes them, queues them on the loader and resets the selection.
    /// Messenger and loader handlers are detached for the whole run and reattached at the end.
    /// </summary>
    private async Task AddRemoteFileNodesToFileList(IList<BaseInputNode> inputNodes)
    {
        UnregisterAll();
        var files = new List<BaseFileInputNode>();
        var tasks = new List<Task>();

        // Target group preference: the first group named "Remote", then the first empty group with
        // the default name, then a new Remote group.
        FileGroupInputNode? remoteGroup = FileGroups.FirstOrDefault(x => x.Name == "Remote");
        remoteGroup ??= FileGroups.Where(f => f.Name == DefaultGroupName).FirstOrDefault(g => g.Children.Count == 0);

        if (remoteGroup is null)
        {
            remoteGroup = new FileGroupInputNode("Remote")
            {
                FileGroupType = FileGroupType.Remote,
                SortStrategy = PreferredSortStrategy.ByCreatedDate
            };

            var newGroups = new ObservableRangeCollection<FileGroupInputNode>([remoteGroup]);

            AddGroups(newGroups);
        }

        if (remoteGroup is not null)
        {
            // The sort strategy is forced even on a reused group, so remote files always list by
            // creation date.
            remoteGroup.SortStrategy = PreferredSortStrategy.ByCreatedDate;
        }

        // A reused group with a blank name is renamed "Remote".
        if (string.IsNullOrWhiteSpace(remoteGroup?.Name))
        {
            remoteGroup!.Name = "Remote";
        }

        var newNodes = new List<BaseFileInputNode>();

        // One creation task is started per flattened node, with every callback and the logger
        // passed as null.
        foreach (var node in inputNodes.Flatten())
        {
            tasks.Add(
                BaseFileInputNodeInstantiation.TryCreateBaseFileInputNode(
                    path: node.FilePath,
                    windowService: null!,
                    onPasswordProtectedFound: null!,
                    onEncryptedFileFound: null!,
                    onGeneralClosedCaptionDataFound: null!,
                    logger: null!,
                    progress: null!)
                    .ContinueWith(t =>
                    {
                        // Only successful tasks whose result holds a BaseFileInputNode contribute.
                        // A faulted creation is dropped silently, and the continuation itself
                        // still completes, so WhenAll below does not throw for it.
                        if (t.IsCompletedSuccessfully
                            && t.Result is (BaseFileInputNode f, _))
                        {
                            // Continuations can run concurrently on pool threads, so the shared
                            // list is locked. Its order follows completion order, not input order.
                            lock (files)
                            {
                                files.Add(f);
                            }
                        }
                    }));
        }

        await Task.WhenAll(tasks);

        // Nodes are added to the group on the awaiting context only after every creation has
        // finished.
        foreach (var f in files)
        {
            remoteGroup!.Children.Add(f);
            newNodes.Add(f);
        }

        // SHA-256 values are computed concurrently for all new nodes before the loader sees them.
        await Task.WhenAll(newNodes
                    .Select(HashingHelper.SetSha256));

        SendNewFilesToFileLoader(newNodes);
        OnListStateChange(true);

        // The reorder handler is called directly because the messenger registration is removed at
        // this point.
        Receive(new ItemsReorderedMessage(remoteGroup));

        Messenger.Send(new RemoteFilesAddedToFileListMessage(remoteGroup));

        RegisterAll();
    }

    /// <summary>
    /// Renames the selected stream nodes from the parsed segments, adds one stream node per parsed
    /// component, then moves the selection to the first stream whose channel type and index match
    /// the first recognised channel type. Finally it notifies the component's group and asks the
    /// loader to check for proxy generation.
    /// </summary>
    public void Receive(
        LoadComponentChannelSegmentsMessage m)
    {
        var component = m.Node;
        var parseResult = m.ParseResult;

        // Optimisation: Skip the query if parseResult.ParsedSegments is empty
        if (parseResult.ParsedSegments.Any())
        {
            // Selected streams are paired with segments by position. With selected [s0, s1] and
            // segment names ["Left", null], s0 becomes "Left" and s1 keeps its name.
            _SelectionModel
                .SelectedItems
                .OfType<StreamInputNode>()
                .ForEach(
                    (s, i) =>
                    {
                        s.Name = parseResult.ParsedSegments[i].ChannelName ?? s.Name;
                    });
        }

        ComponentChannelTypeInfoProvider provider = new();

        // Set by the first component whose channel-type string the provider recognises. Later
        // matches are ignored.
        ComponentChannelTypeInfo? idOfSelectedNode = null;

        foreach (var segment in parseResult.ParsedComponents)
        {
            // The stream points at the component and the segment's channel index. The with
            // expression produces a new aggregate-info record set to audio with the segment's
            // channel layout, so the component's own record is unchanged.
            var componentNode = new StreamInputNode(segment.ChannelType)
            {
                Stream = new Lib.Models.Stream(null!, component, Lib.Models.MediaType.Any, segment.ChannelIndex),
                AggregateInfo = component.GetData().AggregateInfo with
                {
                    MediaType = AggregateMediaType.Audio,
                    ChannelLayout = segment.ChannelLayout
                }
            };

            if (idOfSelectedNode == null &&
                provider.TryGetValueFromString(segment.ChannelType, out var componentChannelType))
            {
                idOfSelectedNode = componentChannelType;
            }

            component.Children.Add(componentNode);
        }

        // Clearing first ensures that only the matched stream ends up selected.
        _SelectionModel.Clear();
        _WeakReferenceMessenger.Send(new UnselectNodesMessage(_SelectionModel.SelectedItems.OfType<IInputNode>()));

        if (idOfSelectedNode != null)
        {
            // The stream index value is printed and parsed back as an int. When that works the int
            // overload is compared; otherwise the raw value is used. For a value of 3 the text "3"
            // parses to 3, and the pair (type, 3) is compared with the chosen id.
            if (component.Children
                .OfType<StreamInputNode>()
                .Where(s => int.TryParse(
                    s.Stream.StreamIndex.Value.ToString(),
                    out var intIdentifier) ?
                    new ComponentChannelTypeInfo(s.StreamType, intIdentifier).Equals(idOfSelectedNode)
                    :
                    new ComponentChannelTypeInfo(s.StreamType, s.Stream.StreamIndex.Value).Equals(idOfSelectedNode))
                .FirstOrDefault() is { } nextSelectedNode)
            {
                _SelectionModel.Add(nextSelectedNode);
            }
        }

        // The message is sent only when the component sits two levels below a group, as its
        // parent's child.
        if (component.Parent?.Parent is FileGroupInputNode g)
        {
            Messenger.Send(new ComponentLoadedMessage(g, component));
        }

        OnListStateChange(true);

        //
        // This trigger file gen ensures that the file list selection
        // transfers to the new component channel nodes.
        //
        #pragma warning disable MVVMTK0034
        _FileLoader
            .SendFileToLoader(
                new CheckForProxyGenMessage(
                    component, false));
        #pragma warning restore MVVMTK0034
    }

    /// <summary>
    /// Loads only the FileInputNodes in the tree selection, and does nothing when there are none.
    /// After loading, each node's first child that is not a proxy is sent for interrogation.
    /// </summary>
    public async Task LoadFiles()
    {
        if (TreeViewModel.SelectedItems is not { Count: > 0 }
            || TreeViewModel.SelectedItems.OfType<FileInputNode>().ToList() is not { Count: > 0 } nodes)
        {
            return;
        }

        // Files are loaded visible, with streams not put in their default state.
        await _FileLoader.LoadFiles(nodes, visible: true, streamsInDefaultState: false);

        foreach (var node in nodes)
        {
            // A node with only proxy children, or with no children, is loaded but not
            // interrogated.
            if (node.Children.FirstOrDefault(x => x is not ProxyFileInputNode) is { } component)
            {
                RequestInterrogate(component);
            }
        }
    }

    /// <summary>
    /// Does nothing when the event carries no streams. Otherwise the current cryptographic style
    /// chooses which item-node factory builds the replacement node, which is then put in the file's
    /// place. A style matched by neither case, or a factory that returns null, leaves the file as
    /// it is.
    /// </summary>
    private void OnMetadataLoaded(object? sender, FileLoaderFileArgs args)
    {
        args
            .Streams
            .IfSome(
                streams =>
                {
                    // The style is read once, so one event uses a single factory.
                    var style = _CryptographyVerifier.CurrentCryptographicStyle;

                    switch (style)
                    {
                        case CryptographicStyle.Sha256:

                            if (ItemNodeInstantiation.TryCreateItemNode(
                                    args.File.FilePath,
                                    streams,
                                    args.File.AggregateInfo,
                                    onPasswordProtectedFound: OnPasswordProtectedFound,
                                    onEncryptedFileFound: OnEncryptedFileFound,
                                    _Logger) is { } createdNode)
                            {
                                // This return leaves only the lambda passed to IfSome.
                                ReplaceFileAndNotify(createdNode);
                                return;
                            }

                            break;

                        case CryptographicStyle.Legacy:

                            // The legacy factory also receives a caption parser. It ignores its
                            // path argument and returns one transcript mark per parsed caption
                            // text, or it is null when the file has no caption data.
                            if (Legacy
                                .ItemNodeInstantiation
                                .TryCreateItemNode(
                                    args.File.FilePath,
                                    streams,
                                    args.File.AggregateInfo,
                                    onPasswordProtectedFound: OnPasswordProtectedFound,
                                    onEncryptedFileFound: OnEncryptedFileFound,
                                    args.File.AggregateInfo.GeneralClosedCaptionData is { } cc
                                        ? path => [.. cc.Parse().Select(text => new TranscriptMarkData(text)).ToList()]
                                        : null,
                                    _Logger) is { } createdNode_)
                            {
                                ReplaceFileAndNotify(createdNode_);
                                return;
                            }

                            break;
                    }
                });
    }

    /// <summary>
    /// Works only on a node whose parent is a group. It detaches the node, builds its subclips, and
    /// sends a message asking for it to be placed in that group.
    /// </summary>
    private void ReplaceFileAndNotify(
        BaseFileInputNode updatedFile)
    {
        if (updatedFile.ParentAs<FileGroupInputNode>() is not { } group)
        {
            return;
        }

        updatedFile.IsWrappable = true;
        // The group is read before Parent is cleared. In the other order ParentAs would find no
        // group and the method would return early.
        updatedFile.Parent = null;

        updatedFile.CreateAndAssignSubclips(
            _FileLoader,
            _CryptographyVerifier.CurrentCryptographicStyle);

        Messenger.Send(new ReplaceGroupChildMessage(updatedFile, group));
    }

    /// <summary>
    /// Proceeds only when the message's group converts to a FileInputNode. Marked sections missing
    /// either a mark-in or a mark-out are dropped before the delegate runs, so sections (10, 20)
    /// and (null, 30) pass only the first.
    /// </summary>
    public void Receive(UpdateWithLoadedFramesMessage m)
    {
        if (EmptyOptionExtensions.FromNullable(m.Group) is (true, FileInputNode fileNode))
        {
            var framesPerMark = m.MarkedSections.Where(x => x.MarkIn != null && x.MarkOut != null).ToArray();
            m.SendFramesDelegate.Invoke(fileNode, framesPerMark);
        }
    }

    private void OnPasswordProtectedFound(
        string file)
    {
        // The password-protected node is built with the standard item-node factory, then goes
        // through the same group check and replacement as a normal node.
        var createdNode = ProtectedFileImputNode.Create(
            file,
            ProtectedFileImputNode.Protection.Password,
            ItemNodeInstantiation.TryCreateItemNode);

        ReplaceFileAndNotify(createdNode);
    }

    private void OnEncryptedFileFound(
        string file)
    {
        // Same as the password case, but the node is marked as encrypted.
        var createdNode = ProtectedFileImputNode.Create(
            file,
            ProtectedFileImputNode.Protection.Encryption,
            ItemNodeInstantiation.TryCreateItemNode);

        ReplaceFileAndNotify(createdNode);
    }

    /// <summary>
    /// Requests a node for the file from the loader and puts that node's parent wrapper in the
    /// file's slot in its group. Without streams, the replace-all path adds the node to the wrapper
    /// alongside any existing children and recomputes the wrapper's aggregate data. With streams,
    /// the node becomes the wrapper's only child. For a group [a, b, c] where b is the event's
    /// file, the result is [a, W, c].
    /// </summary>
    private async void FileLoader_OnMetadataLoaded(object? sender, FileLoaderFileArgs args)
    {
        UpdateMode updateMode = UpdateMode.AddSubOrGroup;

        UpdateMode GetUpdateMode()
        {
            return args.Streams.IsNone ? UpdateMode.ReplaceAllChildren : UpdateMode.AddSubOrGroup;
        }

        updateMode = GetUpdateMode();

        // Listeners are notified before the awaited request, so they see the change before the
        // node is swapped.
        OnListStateChange(true);

        if (UpdateMode.ReplaceAllChildren == updateMode)
        {
            var createdNode = await _FileLoader.SendMessageAndGetAssociatedInputNode(
                new GenerateFileMetadataMessage(_CryptographyVerifier, args.File.FilePath, args.File.AggregateInfo));

            // When the request fails, the same request is sent once more and its result is
            // discarded. There is no further retry.
            createdNode.Match(
                x =>
                {
                    var groups = FileGroups;
                    ObservableRangeCollection<FileGroupInputNode> wrappers;
                    // Only the direct children of top-level groups are searched for the file.
                    var fileGroup = groups.FirstOrDefault(g => g.Children.Contains(args.File));
                    // The fallback of 0 is never used: when no group is found, the branch below
                    // returns before indexing.
                    var fileIndex = fileGroup?.Children.IndexOf(args.File) ?? 0;

                    // When no group holds the file, the new wrapper becomes a group of its own.
                    if (fileGroup == null)
                    {
                        wrappers = new ObservableRangeCollection<FileGroupInputNode>(
                            [x.GetParentFileWrapper()]);

                        AddGroups(wrappers);

                        return;
                    }

                    var parentWrapper = x.GetParentFileWrapper();

                    var (fileNode, groupNode) = (x, fileGroup);

                    // Existing wrapper children are kept on this path, and the aggregate data is
                    // recomputed from all of them.
                    parentWrapper.Children.Add(fileNode);

                    parentWrapper.UpdateAggregateData();

                    fileNode.CreateAndAssignSubclips(
                        _FileLoader,
                        _CryptographyVerifier.CurrentCryptographicStyle);

                    // The wrapper replaces the file at its own position in the group that holds
                    // it.
                    groupNode.Children[fileIndex] = parentWrapper;

                    wrappers = new ObservableRangeCollection<FileGroupInputNode>([groupNode]);
                },
                async e =>
                {
                    await _FileLoader.SendMessageAndGetAssociatedInputNode(
                        new GenerateFileMetadataMessage(_CryptographyVerifier, args.File.FilePath, args.File.AggregateInfo));
                });
        }
        else
        {
            var node = await _FileLoader.SendMessageAndGetAssociatedInputNode(
                new GenerateFileMetadataMessage(_CryptographyVerifier, args.File.FilePath, args.File.AggregateInfo));

            node.IfSome(
                x =>
                {
                    var groups = FileGroups;

                    ObservableRangeCollection<FileGroupInputNode> wrappers;

                    var fileGroup = groups.FirstOrDefault(g => g.Children.Contains(args.File));
                    var fileIndex = fileGroup?.Children.IndexOf(args.File) ?? 0;

                    if (fileGroup == null)
                    {
                        wrappers = new ObservableRangeCollection<FileGroupInputNode>(
                            [x.GetParentFileWrapper()]);

                        AddGroups(wrappers);

                        return;
                    }

                    var parentWrapper = x.GetParentFileWrapper();

                    var (fileNode, groupNode) = (x, fileGroup);

                    // The node keeps a link to its wrapper before the wrapper takes its slot in
                    // the group.
                    fileNode.Wrapper = parentWrapper;
                    groupNode.Children[fileIndex] = parentWrapper;

                    // Clearing the children first leaves the new node as the wrapper's only child.
                    parentWrapper.Children.Clear();
                    parentWrapper.Children.Add(fileNode);

                    fileNode.CreateAndAssignSubclips(
                        _FileLoader,
                        _CryptographyVerifier.CurrentCryptographicStyle);
                });
        }
    }

    /// <summary>
    /// Files whose metadata lookup ended as LoadedNotFound are not passed on. Every other file gets
    /// a request for view-model metadata, with its path used for both path arguments.
    /// </summary>
    private void FileLoader_OnFileLoaded(object? sender, FileLoaderFileArgs args)
    {
        if (args.File.MetadataLoadStatus == MetadataLoadStatus.LoadedNotFound)
        {
            return;
        }

        _FileLoader.SendFileToLoader(new GenerateFileMetadataViewModelMessage(
            args.File.FilePath,
            args.File.FilePath,
            args.File.AggregateInfo));
    }

    public void GenerateScene()
    {
        if (FileGroups.SelectMany(g => g.GetSubNodes()).OfType<FileInputNode>()
                .FirstOrDefault(n => n.AggregateInfo.MediaType is not AggregateMediaType.None) is not { } f)
        {
            return;
        }
    }

    /// <summary>
    /// Aggregates the single archive. With zero items, the placeholder group is removed and
    /// listeners are told. Otherwise the converted group's children move into the placeholder,
    /// which is deactivated, renamed to the file name without extension and queued on the loader.
    /// </summary>
    private async Task AddFilesFromZipFile(
        string path,
        FileGroupInputNode zipGroup)
    {
        var result = await _FileAggregator
            .AggregateFiles([path]);

        if (result.Items.Count <= 0)
        {
            FileGroups.Remove(zipGroup);

            OnListStateChange(true);

            return;
        }

        var task = await _AggregatorConverter
            .ToGroups(result)
            .ToListAsync();

        // Single requires exactly one converted group. Zero or several throw
        // InvalidOperationException, which reaches AddFilePaths through Task.WhenAll, and its
        // finally block still clears IsLoading.
        var element = task
            .Single();

        zipGroup
            .Children
            .AddRange(element.Children);

        zipGroup.IsActive = false;
        zipGroup.Name = Path.GetFileNameWithoutExtension(path);

        SendNewFilesToFileLoader(
            [.. zipGroup.GetAllInputNodes()
                .OfType<BaseFileInputNode>()]);

        OnListStateChange(true);
    }

    /// <summary>
    /// Builds a load list from the selection. A node whose parent is a component adds that
    /// component, and a component adds itself. A group adds each file's parent component, or the
    /// file itself when it is neither PDF nor text, and adds the group only if none of its files
    /// qualified. A group holding [video.mp4, doc.pdf] queues only the video. A group holding only
    /// doc.pdf queues the group.
    /// </summary>
    private async Task LoadComponent()
    {
        if (SelectedNodes is not { } items)
        {
            return;
        }

        var nodes = new List<IInputNode>();

        foreach (var item in items)
        {
            var didLoad = false;

            if (item.Parent is ComponentInputNode d)
            {
                nodes.Add(d);

                continue;
            }

            if (item is ComponentInputNode)
            {
                nodes.Add(item);

                continue;
            }

            if (item is FileGroupInputNode g)
            {
                foreach (var file in g.Files())
                {
                    // Skips files whose parent component is already queued, so a component with
                    // several files is loaded once from this loop.
                    if (nodes.Contains(file.Parent))
                    {
                        continue;
                    }

                    if (file.Parent is ComponentInputNode parentFile)
                    {
                        nodes.Add(parentFile);

                        didLoad = true;

                        continue;
                    }

                    if (file is FileInputNode f
                        && !f.AggregateInfo.MediaType.Equals(AggregateMediaType.Pdf)
                        && !f.AggregateInfo.MediaType.Equals(AggregateMediaType.Text))
                    {
                        nodes.Add(file);

                        didLoad = true;

                        continue;
                    }
                }

                if (didLoad is false)
                {
                    nodes.Add(g);
                }
            }
        }

        await _FileLoader.LoadFiles(nodes, visible: true, streamsInDefaultState: false);
    }

    /// <summary>
    /// A group's expanded flag is set when any of its direct file children has a known media type
    /// or a path that is not a directory. ExpandGroup is then called for every group, whatever the
    /// flag.
    /// </summary>
    private void ExpandAllTrees()
    {
        FileGroups
            .ForEach(
                g =>
                {
                    g.IsExpanded =
                        g.Children.OfType<BaseFileInputNode>()
                        .Any(c =>
                        {
                            return
                                c is { AggregateInfo.MediaType: not AggregateMediaType.None } ||
                                !PathHelper.IsDirectory(c.FilePath);
                        }
                    );

                    ExpandGroup(g);
                });
    }

    /// <summary>
    /// Each call adds another anonymous handler, which cannot be removed later. Each time the queue
    /// empties, the current file selection is reselected in the tree through the nodes' mappings.
    /// </summary>
    private void RegisterQueueWatcher()
    {
        // We need to wait for the last node to move on in it's journey back to the main list
        _TranscribeService.OnQueueEmptied += (s, o) =>
        {
            if (Selected.Any())
            {
                TreeViewModel
                    .SelectNodes(
                        Selected
                            .OfType<BaseFileInputNode>()
                            .Select(x => x.GetMapping())
                            .ToList());
            }
        };
    }

    /// <summary>
    /// Searches every file returned by Files(true), comparing the hash computed under the current
    /// cryptographic style, and takes the first match. The file's own path is tried first, then the
    /// first media-tool path, and the first one that exists is returned. Otherwise the result is
    /// false with a message.
    /// </summary>
    public (bool Success, string Result) GetMediaFilePathFromHash(
        string sha)
    {
        var node = FileGroups
            .SelectMany(g => g.Files(true))
            .OfType<BaseFileInputNode>()
            .FirstOrDefault(f =>
                f.GetComputedShasum(_CryptographyVerifier.CurrentCryptographicStyle) == sha);

        if (node == null)
        {
            return (false, "No file found with matching shasum");
        }
        else
        {
            var possibleFiles = new[]
            {
                node.FilePath,
                node.MediaToolFilePath[0]
            };

            try
            {
                foreach (var path in possibleFiles)
                {
                    if (System.IO.File.Exists(path))
                    {
                        return (true, path);
                    }
                }
            }
            catch
            {
                // A failed existence check gives the same message as not finding the file.
                return (false, $"{node.FilePath} does not exist on the local filesystem");
            }
        }

        return (false, $"{node.FilePath} does not exist on the local filesystem");
    }

    internal void AddGroups(
        FileGroupInputNode group)
    {
        // Wraps a single group so it goes through the same append path as a batch.
        AddGroups(
            new ObservableRangeCollection<FileGroupInputNode>([group]));
    }

    /// <summary>
    /// Has an event-handler shape: the sender and the args are ignored, and only the group is
    /// appended.
    /// </summary>
    internal void AddGroup(
        object? _,
        AddGroupArgs t,
        FileGroupInputNode n)
    {
        AddGroups(
            new ObservableRangeCollection<FileGroupInputNode>([n]));
    }

    /// <summary>
    /// Lazy: GetLikeGroup runs only when the result is enumerated, and nodes without a matching
    /// group are left out.
    /// </summary>
    private static IEnumerable<FileGroupInputNode> GetGroupsFromNodes(
        IEnumerable<IInputNode> nodes) =>
        nodes
        .Select(GetLikeGroup)
        .Where(n => n is not null)
        .Select(n => n!);

    /// <summary>
    /// The node instance itself becomes the new group's first child, and no copy is made. The group
    /// is named after the node's file name.
    /// </summary>
    private static FileGroupInputNode GetNewGroupAndCopy(
        BaseFileInputNode node)
    {
        var group = new FileGroupInputNode(node.AggregateInfo.FileName);
        group.Children.Add(node);

        return group;
    }

    private async Task RemoveSelectedItems()
    {
        // The selection is copied to a list so that RemoveNodes walks a fixed sequence for every
        // group.
        var selectedNodes = SelectedNodes
            .OfType<BaseInputNode>()
            .ToList();

        if (selectedNodes.Count > 0)
        {
            RemoveNodes(selectedNodes);

            OnListStateChange(true);
        }

        // The selection is read again here, and every selected FileInputNode is unloaded by path,
        // one awaited call at a time.
        if (SelectedNodes is { } items)
        {
            foreach (var file in items.OfType<FileInputNode>())
            {
                await _FileLoader.UnloadFile(file.FilePath);
            }
        }
    }

    public void Receive(SelectNodesMessage m)
    {
        // While the view model is inactive, selection requests are ignored.
        if (!IsActive)
        {
            return;
        }

        m.Nodes
            .Select(x => x.Id)
            .ToList()
            .ForEach(id =>
            {
                // Each id is matched against the flattened groups. The first node with that id is
                // selected, and ids with no match are skipped.
                if (FileGroups
                    .Flatten()
                    .FirstOrDefault(f => f.Id == id) is { } item)
                {
                    _SelectionModel.Add(item);
                }
            });
    }

    public void Receive(UnselectNodesMessage m)
    {
        // Nodes are matched by reference after flattening, so the children of a listed node are
        // deselected too.
        m.Nodes
            .Flatten()
            .OfType<BaseInputNode>()
            .ForEach(node =>
            {
                _SelectionModel.Remove(node);
            });
    }

    /// <summary>
    /// Replaces the whole list with the project's groups, restores the saved selection, and queues
    /// every file, including nested ones, on the loader. Listeners are told right after the list is
    /// cleared, while it is still empty.
    /// </summary>
    public void Receive(ProjectLoadedMessage m)
    {
        IsListening = false;

        FileGroups.Clear();

        if (ListCountChanged is {} handler)
        {
            handler(this, EventArgs.Empty);
        }

        foreach (var g in m.GroupNodes)
        {
            FileGroups.Add(g);
        }

        // The callback refreshes properties on every node reached through FileGroups at the moment
        // it runs.
        _FileLoader.SendMessageAndGetAssociatedInputNode(new FileLoadedKeysMessage(_ =>
        {
            foreach (var node in FileGroups.Flatten())
            {
                node.UpdateProperties();
            }
        }));

        if (m.SelectedNodes != null)
        {
            _SelectionModel.TryChangeCollection(m.SelectedNodes.Flatten().ToArray());
        }

        // Groups becomes a new list holding the same groups in the same order, and FileGroups
        // refers to that list from here on.
        Groups = [.. FileGroups];

        SendNewFilesToFileLoader(FileGroups.SelectMany(g => g.Files(true)));
    }

    public void Receive(AddNodeMessage m)
    {
        // The message's groups are appended as they are, and only the files returned by Files()
        // with its default argument are queued.
        AddGroups(
            new ObservableRangeCollection<FileGroupInputNode>(
                [.. m.Files]));

        SendNewFilesToFileLoader(m.Files.SelectMany(g => g.Files()));
    }

    /// <summary>
    /// Same flow as the other overload, but the target group is matched by Id first, and a newly
    /// created Remote group takes the given Id. A reused default group keeps its own Id and name,
    /// so a later call with the same groupId will not match it.
    /// </summary>
    public async Task AddRemoteFileNodesToFileList(string groupId, IList<BaseInputNode> inputNodes)
    {
        UnregisterAll();
        var files = new List<BaseFileInputNode>();
        var tasks = new List<Task>();

        var remoteGroup = FileGroups.FirstOrDefault(f => f.Id == groupId);

        if (remoteGroup is null)
        {
            var defaultGroup = FileGroups.Where(f => f.Name == DefaultGroupName).FirstOrDefault(g => g.Children.Count == 0);
            if (defaultGroup is not null)
            {
                remoteGroup = defaultGroup;
            }
        }

        if (remoteGroup is null)
        {
            remoteGroup = new FileGroupInputNode("Remote")
            {
                Id = groupId,
                FileGroupType = FileGroupType.Remote,
                SortStrategy = PreferredSortStrategy.ByCreatedDate
            };

            AddGroups(
                new ObservableRangeCollection<FileGroupInputNode>([remoteGroup]));
        }

        if (remoteGroup is not null)
        {
            remoteGroup.SortStrategy = PreferredSortStrategy.ByCreatedDate;
        }

        if (string.IsNullOrWhiteSpace(remoteGroup?.Name))
        {
            remoteGroup!.Name = "Remote";
        }

        var newNodes = new List<BaseFileInputNode>();

        foreach (var node in inputNodes.Flatten())
        {
            tasks.Add(
                BaseFileInputNodeInstantiation.TryCreateBaseFileInputNode(
                        path: node.FilePath,
                        windowService: null!,
                        onPasswordProtectedFound: null!,
                        onEncryptedFileFound: null!,
                        onGeneralClosedCaptionDataFound: null!,
                        logger: null!,
                        progress: null!)
                    .ContinueWith(t =>
                    {
                        if (t.IsCompletedSuccessfully
                            && t.Result is (BaseFileInputNode f,_))
                        {
                            lock (files)
                            {
                                // The parent is set inside the lock, on the continuation's thread,
                                // before the node is added to any collection.
                                f.Parent = remoteGroup;
                                files.Add(f);
                            }
                        }
                    }));
        }

        await Task.WhenAll(tasks);

        foreach (var f in files)
        {
            remoteGroup!.Children.Add(f);
            newNodes.Add(f);
        }

        await Task.WhenAll(newNodes
            .Select(HashingHelper.SetSha256));

        SendNewFilesToFileLoader(newNodes);

        OnListStateChange(true);

        // Called directly because the messenger registration is removed at this point.
        Receive(new ItemsReorderedMessage(remoteGroup));

        Messenger.Send(new RemoteFilesAddedToFileListMessage(remoteGroup));

        RegisterAll();
    }

    /// <summary>
    /// Creates nodes from the flattened input, then replaces each group with a matching Id by a new
    /// group built around the first created node. The other created nodes are added to that group,
    /// hashed and queued. The new group is appended at the end of the list and does not take the
    /// given Id.
    /// </summary>
    public async Task ReplaceRemoteFileNodes(string groupId, IList<BaseInputNode> inputNodes)
    {
        UnregisterAll();

        var files = new List<BaseFileInputNode>();
        var tasks = new List<Task>();

        foreach (var node in inputNodes.Flatten())
        {
            tasks.Add(BaseFileInputNodeInstantiation.TryCreateBaseFileInputNode(
                path: node.FilePath,
                windowService: null!,
                onPasswordProtectedFound: null!,
                onEncryptedFileFound: null!,
                onGeneralClosedCaptionDataFound: null!,
                logger: null!,
                progress: null!)
            .ContinueWith(t =>
            {
                if (t.IsCompletedSuccessfully
                    && t.Result is (BaseFileInputNode f, _))
                {
                    lock (files)
                    {
                        files.Add(f);
                    }
                }
            }));
        }

        await Task.WhenAll(tasks);

        FileGroupInputNode? wrapper = null;

        // The loop iterates a copy, because the body removes from and adds to FileGroups.
        foreach (var group in FileGroups.ToList())
        {
            if (group.Id == groupId && files.Count > 0)
            {
                // The new group is named after the first created file, and that file is its first
                // child.
                wrapper = GetNewGroupAndCopy(files[0]);

                wrapper.SortStrategy = PreferredSortStrategy.ByCreatedDate;

                var mediaType = files[0].AggregateInfo.MediaType;

                #pragma warning disable S1751
                // Audio, video and text files start expanded, and every other media type starts
                // collapsed.
                switch (mediaType)
                {
                    case AggregateMediaType.Audio:
                    case AggregateMediaType.Video:
                    case AggregateMediaType.Text:
                        wrapper.Children[0].IsExpanded = true;
                        break;
                    default:
                        wrapper.Children[0].IsExpanded = false;
                        break;
                }
                #pragma warning restore S1751

                // The old group is emptied and removed, and the replacement is added to
                // FileGroups.
                group.Children.Clear();

                FileGroups.Remove(group);

                AddGroups(wrapper);

                if (string.IsNullOrEmpty(wrapper.Name))
                {
                    wrapper.Name = "Remote";
                }

                var newNodes = new List<BaseFileInputNode>();

                // This pass reuses the nodes created above, so each file is created once and the
                // first file, already in the group, is not added again.
                foreach (var file in files)
                {
                    file.Parent = wrapper;

                    if (!ReferenceEquals(file, files[0]))
                    {
                        wrapper.Children.Add(file);
                    }

                    newNodes.Add(file);
                }

                await Task.WhenAll(newNodes
                    .Select(HashingHelper.SetSha256));

                SendNewFilesToFileLoader(newNodes);

                OnListStateChange(true);

                Receive(new ItemsReorderedMessage(wrapper));
            }
        }

        // wrapper stays null when no group has the given Id or no node could be created.
        Messenger.Send(new RemoteFilesAddedToFileListMessage(wrapper));

        RegisterAll();
    }

    /// <summary>
    /// Passed as the initial auto-apply setting when the captions dialog is built.
    /// </summary>
    private bool _autoApply;

    /// <summary>
    /// PDF nodes count as having captions when their page-count information carries caption data,
    /// and other nodes when they carry caption data themselves. Nothing happens when no node has
    /// captions or when a window is already open.
    /// </summary>
    private void DisplayClosedCaptionsDialog(
        IEnumerable<FileGroupInputNode> groups)
    {
        var allNodes = groups.SelectMany(x => x.GetAllInputNodes());

        var hasCC = allNodes
            .OfType<BaseFileInputNode>()
            .Any(
                x =>
                {
                    if (x.AggregateInfo is { MediaType: AggregateMediaType.Pdf } fileInfo)
                    {
                        return fileInfo.PageCountInformation is {}p && p.GeneralClosedCaptionData is not null;
                    }
                    return x.GeneralClosedCaptionData is not null;
                });

        if (hasCC is false)
        {
            return;
        }

        if (_WindowService.WindowIsOpen)
        {
            return;
        }

        _Logger.LogInformation($"Displaying closed caption dialog");
    }

    /// <summary>
    /// Builds a captions request named "New Case" for the file, and a callback the transcripts
    /// dialog runs when it completes. The file must have caption data. The action is created and
    /// invoked immediately, on the calling thread.
    /// </summary>
    private void ShowClosedCaptionsDialog(FileInputNode fileNode)
    {
        var q = new Action(() =>
        {
            var newCase = new AddCaptionsMessage(
                fileNode,
                _autoApply,
                "New Case",
                fileNode.AggregateInfo.GeneralClosedCaptionData!,
                AddAutoApplyOptions: true);

            var updateTranscriptsDelegate = new UpdateTranscriptsDelegate(
                (text, caption, channelCount, autoApply, selectedNode) =>
                {
                    // The captions are saved before the new-case message is sent.
                    fileNode.SaveClosedCaptions(text);

                    Messenger.Send(new NewCaseMessage(newCase));

                    // Only multi-channel files get per-stream transcript data. A stereo file with
                    // a channel count of 2 gets it, and a mono file only has its captions saved on
                    // the file.
                    if (channelCount > 1)
                    {
                        AddTranscriptDataToStreams(fileNode, caption, autoApply);
                    }

                    if (selectedNode is null)
                    {
                        return;
                    }

                    // The transcripts window opens only when the dialog returned a selected node.
                    Messenger.Send(new OpenWindowMessage(selectedNode, typeof(TranscriptsViewModel)));
                });

            _WindowService.ShowTranscriptsDialog(newCase, updateTranscriptsDelegate);
        });

        q.Invoke();
    }

    /// <summary>
    /// The nodes are copied into a list and the task is discarded, so the handler returns before
    /// any node is created.
    /// </summary>
    public void Receive(
        AddRemoteFileNodesToFileListMessage m) =>
            _ = AddRemoteFileNodesToFileList(m.GroupId, [.. m.Nodes]);

    public void Receive(
        ReplaceRemoteFileNodesMessage m) =>
            _ = ReplaceRemoteFileNodes(m.GroupId, [.. m.Nodes]);

    private void ExportSubset(
        Action<List<BaseInputNode>> onExportPathChosen)
    {
        // Each BaseInputNode in the non-group selection becomes one entry. The list is built
        // before the callback is invoked, and the callback runs synchronously.
        var nodes = Selected
            .SelectMany(
                n => n is BaseInputNode b
                    ? new List<BaseInputNode> { b }
                    : ((FileGroupInputNode)n).GetSubNodes().OfType<BaseInputNode>())
            .ToList();

        onExportPathChosen(nodes);
    }

    private void FileAnalyser_OnAnalysisProgress(
        object? sender, FileLoadingProgressArgs e)
    {
    }

    private void FileAnalyser_OnListenExit(
        object? sender, EventArgs e)
    {
        // When the loader stops listening, the listening flag is cleared.
        IsListening = false;
    }
}
