/*
 * Keeps the file list's groups of input nodes, its selection and its filter state, and reacts to
 * messages sent through the messenger. The constructor checks every dependency for null, registers
 * all message handlers, registers a filter for each content type and watches both group
 * collections. Selection is held in a hash set that is replaced only when its contents change; a
 * replacement raises SelectedNodesChanged and then refreshes the list state. ActiveFileGroups
 * picks the full or the filtered collection by IsFiltered, and any change to the filtered
 * collection is broadcast as a FilteredGroupsChanged message.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Collections;
using INPUT.Converters;
using INPUT.Execution;
using INPUT.Interfaces;
using INPUT.Lib;
using INPUT.Lib.Extensions;
using INPUT.Lib.FileList;
using INPUT.Lib.Messages;
using INPUT.Lib.NodeData;
using INPUT.Lib.CalreroParser;
using INPUT.Lib.Services;
using INPUT.Lib.Utilities;
using INPUT.Messages;
using INPUT.Properties;
using INPUT.ViewModels.Cases;
using INPUT.ViewModels.Nodes;
using INPUT.ViewModels.Tabs;
using INPUT.ViewModels.Workflows;
using INPUT.Views;
using Microsoft.Extensions.Logging;
using Microsoft.FeatureManagement;
using System.Collections.Specialized;
using System.IO;
using System.Windows;


namespace INPUT.ViewModels.FileList
{
    public partial class FileListViewModel : ObservableRecipient,
        IFileList,
        IRecipient<ItemsReorderedMessage>,
        IRecipient<SendOutputToInputFileGroupMessage>,
        IRecipient<RequestInterrogateMessage>,
        IRecipient<AddFileMessage>,
        IRecipient<AddNodeMessage>,
        IRecipient<NodeExpandedMessage>,
        IRecipient<ProjectLoadedMessage>,
        IRecipient<InterrogateStateChangedMessage>,
        IRecipient<NodeSettingsUpdated>,
        IRecipient<RemoveSelectedItemsMessage>,
        IRecipient<FileListPathsDropped>,
        IRecipient<ExportSelectedItemsMessage>,
        IRecipient<ExportImageSequenceMessage>,
        IRecipient<UpdateWithLoadedFramesMessage>,
        IRecipient<RemoveNodeMessage>,
        IRecipient<RequestInterrogateParentMessage>,
        IRecipient<UnselectNodesMessage>,
        IRecipient<SelectNodesMessage>,
        IRecipient<AddRemoteFileNodesToFileListMessage>,
        IRecipient<ReplaceRemoteFileNodesMessage>,
        IRecipient<UploadSelectedItemsMessage>,
        IRecipient<SearchFilterChangedMessage>
    {
        private readonly CancellationManager _FileListExecutionCancellationManager = new CancellationManager();
        private readonly IDispatcher _Dispatcher;
        private readonly Services.PartnerApi.IProjectUploadService _ProjectUploadService;
        private readonly IAggregatorResultConverter _AggregatorConverter;
        private readonly ILogger<FileListViewModel> _Logger;
        private readonly IDialogService _DialogService;
        private readonly IFeatureToggle _FeatureToggle;
        private readonly IFileLoader _FileLoader;
        private readonly ILocalizer _StringLocalizer;
        private readonly IFileListStandardOutputExecutionService _StandardOutputExecutionService;
        private readonly IFileListExportImageSequenceService _ImageSequenceExecutionService;
        private readonly Execution.IMetadataService _MetadataService;
        private readonly ITaskRunner _TaskRunner;
        private readonly IFileAggregator _FileAggregator;
        private readonly IZipDetector _ZipDetector;
        private readonly Func<IFileListView> _FileListViewFactory;

        /// <summary>
        /// Every group in the list, whether or not a filter hides it; changes go to
        /// FileListViewModelCollectionChanged, which the constructor subscribes.
        /// </summary>
        public ConcurrentCollection<FileGroupInputNode> FileGroups { get; } = new ConcurrentCollection<FileGroupInputNode>();

        /// <summary>
        /// The subset of groups shown while filtering is on; each change to it sends a
        /// FilteredGroupsChanged message.
        /// </summary>
        public ConcurrentCollection<FileGroupInputNode> FilterFileGroups { get; } = new ConcurrentCollection<FileGroupInputNode>();

        /// <summary>
        /// Setting IsFiltered also raises a change for ActiveFileGroups, so bindings re-read which
        /// collection to show.
        /// </summary>
        [ObservableProperty]
        [NotifyPropertyChangedFor(nameof(ActiveFileGroups))]

        private bool _IsFiltered;

        [ObservableProperty]
        private bool _AllFileGroupsCollapsed;

        /// <summary>
        /// Raised with the set that SelectedNodes now holds, only when the selection's contents
        /// actually change.
        /// </summary>
        public event EventHandler<IReadOnlyCollection<IInputNode>>? SelectedNodesChanged;

        private bool _ShowFileListWarning = true;

        /// <summary>
        /// An initial count of one lets one holder in at a time.
        /// </summary>
        private readonly SemaphoreSlim _Lock = new(1);

        /// <summary>
        /// Hash set so that membership checks in GetSelectedNodes are fast.
        /// </summary>
        private HashSet<IInputNode> _SelectedNodes = new HashSet<IInputNode>();
        private IReadOnlyCollection<IInputNode> SelectedNodes
        {
            get
            {
                return _SelectedNodes;
            }
            set
            {
                // Assigning the same instance again returns early, before the content comparison.
                if (object.Equals(value, _SelectedNodes))
                {
                    return;
                }
                else if (!_SelectedNodes.SetEquals(value))
                {
                    // Copies the value, so later changes to the caller's collection do not alter
                    // the selection; a set already passed to handlers is replaced, never modified.
                    _SelectedNodes = new HashSet<IInputNode>(value);

                    // Handlers are notified before the list state is refreshed.
                    SelectedNodesChanged?.Invoke(this, _SelectedNodes);
                    OnListStateChange(false);
                }
            }
        }

        public SearchFilterViewModel SearchFilterViewModel { get; }

        /// <summary>
        /// Gets the ordered <see cref="FileGroupInputNode"/>(s) currently shown in the file list.
        /// Returns <see cref="FilterFileGroups"/> when filtering is enabled, otherwise <see cref="FileGroups"/>.
        /// </summary>
        public IList<FileGroupInputNode> ActiveFileGroups => IsFiltered ? FilterFileGroups : FileGroups;

        /// <summary>
        /// The interface members return the same collections as the public properties.
        /// </summary>
        IList<FileGroupInputNode> IFileList.FileGroups => FileGroups;

        IList<FileGroupInputNode> IFileList.FilterFileGroups => FilterFileGroups;

        public FileListViewModel(IAggregatorResultConverter aggregatorConverter,
                                 IDialogService dialogService,
                                 IFileListStandardOutputExecutionService standardOutputExecutionService,
                                 IFileListExportImageSequenceService imageSequenceExecutionService,
                                 IFileLoader fileLoader,
                                 IMessenger messenger,
                                 ITaskRunner taskRunner,
                                 IFeatureToggle featureToggle,
                                 ILocalizer stringLocalizer,
                                 Execution.IMetadataService metadataService,
                                 IFileAggregator fileAggregator,
                                 IDispatcher dispatcher,
                                 Services.PartnerApi.IProjectUploadService projectUploadService,
                                 IZipDetector zipDetector,
                                 SearchFilterViewModel searchFilterViewModel,
                                 Func<IFileListView> fileListViewFactory,
                                 ILogger<FileListViewModel> logger)
            : base(messenger)
        {
            _StandardOutputExecutionService = standardOutputExecutionService ?? throw new ArgumentNullException(nameof(standardOutputExecutionService));
            _ImageSequenceExecutionService = imageSequenceExecutionService ?? throw new ArgumentNullException(nameof(imageSequenceExecutionService));
            _FeatureToggle = featureToggle ?? throw new ArgumentNullException(nameof(featureToggle));
            _DialogService = dialogService ?? throw new ArgumentNullException(nameof(dialogService));
            _FileLoader = fileLoader ?? throw new ArgumentNullException(nameof(fileLoader));
            _StringLocalizer = stringLocalizer ?? throw new ArgumentNullException(nameof(stringLocalizer));
            _MetadataService = metadataService ?? throw new ArgumentNullException(nameof(metadataService));
            _TaskRunner = taskRunner ?? throw new ArgumentNullException(nameof(taskRunner));
            _FileAggregator = fileAggregator ?? throw new ArgumentNullException(nameof(fileAggregator));
            _Dispatcher = dispatcher ?? throw new ArgumentNullException(nameof(dispatcher));
            _ProjectUploadService = projectUploadService ?? throw new ArgumentNullException(nameof(projectUploadService));
            _AggregatorConverter = aggregatorConverter ?? throw new ArgumentNullException(nameof(aggregatorConverter));
            _FileListViewFactory = fileListViewFactory ?? throw new ArgumentNullException(nameof(fileListViewFactory));
            _Logger = logger ?? throw new ArgumentNullException(nameof(logger));
            SearchFilterViewModel = searchFilterViewModel ?? throw new ArgumentNullException(nameof(searchFilterViewModel));
            _ZipDetector = zipDetector ?? throw new ArgumentNullException(nameof(zipDetector));

            // Subscribes each IRecipient<T> this class implements; it runs after all fields are
            // assigned because the handlers use them.
            Messenger.RegisterAll(this);

            // One filter for each ContentType value.
            Enum.GetValues<ContentType>().ForEach(RegisterContentTypeFilter);

            // Subscribed last, so the handlers see a fully built view model.
            FileGroups.CollectionChanged += FileListViewModelCollectionChanged;
            FilterFileGroups.CollectionChanged += FilteredGroupsCollectionChanged;
        }

        /// <summary>
        /// Each change of any kind sends a new message with no payload, so receivers re-read the
        /// filtered groups themselves.
        /// </summary>
        private void FilteredGroupsCollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
        {
            Messenger.Send(new FilteredGroupsChanged());
        }

        /// <summary>
        /// Walks FileGroups, not the filtered list, sorted by Path, yielding each selected group
        /// before its selected children, which are also sorted by Path. With groups "b" (children
        /// "b/2", "b/1") and "a", and {a, b/1} selected, it yields a, then b/1. A selected node
        /// that is neither a group nor a direct child is not yielded. Results are produced lazily,
        /// so the selection is read only as the caller enumerates.
        /// </summary>
        public IEnumerable<IInputNode> GetSelectedNodes()
        {
            foreach (var item in FileGroups.OrderBy(b => b.Path))
            {
                if (_SelectedNodes.Contains(item))
                {
                    yield return item;
                }

                foreach (var child in item.Children.OrderBy(a => a.Path))
                {
                    if (_SelectedNodes.Contains(child))
                    {
                        yield return child;
                    }
                }
            }
        }

        void IRecipient<NodeSettingsUpdated>.Receive(NodeSettingsUpdated message)
        {
            // Node states are reset before the project is told it changed, so receivers of
            // ProjectItemChangedMessage see the reset states.
            ResetNodeStates(message);

            Messenger.Send(new ProjectItemChangedMessage());
        }
    }

}
