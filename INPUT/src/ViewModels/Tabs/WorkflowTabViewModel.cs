/*
 * Backs a workflow tab: it holds the available workflows, the selected workflow whose Nodes the
 * diagram displays, and the node types offered for adding. The constructor takes its workflow
 * lists from the workflow manager and sorts both node menus by localized name. It also registers
 * this object for messenger messages and reads the license feature toggles into disabled flags.
 * Selection changes pass through a licensing guard and a revert step. Node additions, duplications
 * and removals all act only on the currently selected workflow.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Execution;
using INPUT.Interfaces;
using INPUT.Lib.Common.Licensing;
using INPUT.Lib.Utilities;
using INPUT.Messages;
using INPUT.Properties;
using INPUT.Services.Workflows;
using INPUT.ViewModels.Nodes;
using INPUT.ViewModels.Workflows;
using INPUT.Views.Diagram;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using INPUT.Localization;

namespace INPUT.ViewModels.Tabs
{
    [Description("Workflow")]
    [JsonObject(MemberSerialization.OptIn)]
    public partial class WorkflowTabViewModel : ObservableRecipient,
        IDiagramDataSource,
        IRecipient<WorkflowsLoadedMessage>,
        IRecipient<DuplicateNodeMessage>,
        IRecipient<ProjectLoadedMessage>,
        IRecipient<LoadWorkflowMessage>,
        IRecipient<WorkflowPathsDroppedMessage>,
        IRecipient<InputRemovedMessage>,
        IRecipient<SaveAsWorkflowMessage>
    {
        private readonly IOptionsMonitor<WorkflowOptions> _Settings;

        private readonly IDialogService _DialogService;
        private readonly IWorkflowManager _WorkflowManager;
        private readonly IFeatureToggle _FeatureToggle;
        private readonly ILocalizer _StringLocalizer;
        private readonly IServiceProvider _ServiceProvider;
        private readonly IFileList _FileList;
        private readonly Func<CancellationManager, ExecuteWorkflowJob> _ExecuteWorkflowFactory;

        [ObservableProperty]
        private IList<WorkflowViewModel> _AllWorkflows = new List<WorkflowViewModel>();

        private IList<WorkflowViewModel> _AllRecentlyUsedWorkflows = new List<WorkflowViewModel>();

        /// <summary>
        /// When not null, the next successful change of SelectedWorkflow is turned back to this
        /// workflow and the field is then cleared.
        /// </summary>
        private WorkflowViewModel? _PreviousWorkflow;
        private readonly IExecutionGraphService _ExecutionGraphService;
        private readonly IDispatcher _Dispatcher;

        [ObservableProperty]
        private WorkflowTab _SelectedTab = WorkflowTab.Filters;

        /// <summary>
        /// Yields null when no workflow is selected, so the diagram has no node source.
        /// </summary>
        object IDiagramDataSource.Nodes => SelectedWorkflow?.Nodes;

        [ObservableProperty]
        private int _NewHistoryCount;

        private ObservableCollection<WorkflowViewModel> _Workflows;

        public ObservableCollection<WorkflowViewModel> Workflows
        {
            get => _Workflows;
            set
            {
                // The recently used list is rebuilt only when the value actually changes and the
                // new collection is not null; assigning null leaves it as it was.
                if (SetProperty(ref _Workflows, value))
                {
                    if (value != null)
                    {
                        // The manager's list is copied into a new ObservableCollection on the
                        // dispatcher, so later changes to the manager's list do not show in it
                        // until Workflows changes again.
                        _Dispatcher.Invoke(() =>
                        {
                            RecentlyUsedWorkflows = new ObservableCollection<WorkflowViewModel>(_WorkflowManager.RecentlyUsedWorkflows);
                            OnPropertyChanged(nameof(RecentlyUsedWorkflows));
                        });
                    }
                }
            }
        }

        public IReadOnlyList<WorkflowViewModel> BuiltInPresets
        {
            get
            {
                // Each read builds a fresh list from the manager, so callers get a snapshot rather
                // than a live view.
                List<WorkflowViewModel> builtIn = new();
                builtIn.AddRange(_WorkflowManager.GetBuiltInPresets());
                return new ReadOnlyCollection<WorkflowViewModel>(builtIn);
            }
        }

        private WorkflowViewModel? _SelectedWorkflow = null;

        public WorkflowViewModel? SelectedWorkflow
        {
            get => _SelectedWorkflow;
            set
            {
                // Once actions are disabled and some workflow is selected, every change is
                // refused, including clearing to null, and the unlicensed message is shown; a
                // first selection from null still goes through.
                if (AreWorkflowActionsDisabled)
                {
                    if (_SelectedWorkflow is not null)
                    {
                        _FeatureToggle.ShowUnlicensedFeatureMessage(LicenseFeature.LicenseAdministration);
                        return;
                    }
                }

                // SetProperty returns false for an equal value, so reselecting the current
                // workflow does not run SetWorkflowViewModel.
                if (SetProperty(ref _SelectedWorkflow, value))
                {
                    SetWorkflowViewModel(value);
                }
            }
        }

        /// <summary>
        /// Trace with _PreviousWorkflow = P and a new selection V: the setter stores V and calls
        /// this method, which assigns P. That nested set stores P and calls this method again,
        /// which assigns P once more. SetProperty sees an equal value and stops there, and the
        /// outer call then clears the field. The revert assignment can itself be refused by the
        /// licensing guard in the setter.
        /// </summary>
        private async void SetWorkflowViewModel(WorkflowViewModel? workflow)
        {
            if (_PreviousWorkflow is not null)
            {
                SelectedWorkflow = _PreviousWorkflow;
                _PreviousWorkflow = null;
                return;
            }
        }
        /// <summary>
        /// The capacity matches the eight entries; the constructor replaces this list with a sorted
        /// copy.
        /// </summary>
        public IList<Type> FilterNodes { get; } = new List<Type>(8)
        {
            typeof(BlurNode),
            typeof(CropNode),
            typeof(DeinterlaceNode),
            typeof(LevelsAdjustmentNode),
            typeof(PadNode),
            typeof(ResizeNode),
            typeof(RotateNode),
            typeof(LensfunNode),
        };

        /// <summary>
        /// The capacity matches the thirteen entries; the constructor replaces this list with a
        /// sorted copy.
        /// </summary>
        public IList<Type> AdvancedNodes { get; } = new List<Type>(13)
        {
            typeof(ConcatenateNode),
            typeof(CustomNode),
            typeof(MergeStreamsNode),
            typeof(DecimateNode),
            typeof(ExtractFramesNode),
            typeof(AudioSpectrumNode),
            typeof(StabilizeNode),
            typeof(CanvasEditorNode),
            typeof(GenerateOnScreenTextNode),
            typeof(VideoTitleNode),
            typeof(WatermarkNode),
            typeof(FrameAverageOutputNode),
            typeof(AddSubtitleNode),
        };

        public WorkflowTabViewModel(IDialogService dialogService
            , IWorkflowManager workflowManager
            , IFeatureToggle featureToggle
            , ILocalizer stringLocalizer
            , IDispatcher dispatcher
            , IExecutionGraphService executionGraphService
            , IOptionsMonitor<WorkflowOptions> settings
            , IServiceProvider serviceProvider
            , IWorkflowHistory history
            , IFileList fileList
            , IMessenger messenger
            , Func<CancellationManager, ExecuteWorkflowJob> executeWorkflowFactory)
            : base(messenger)
        {
            // Every dependency except fileList is checked for null, so _FileList may hold null.
            _Settings = settings ?? throw new ArgumentNullException(nameof(settings));

            _DialogService = dialogService ?? throw new ArgumentNullException(nameof(dialogService));
            _WorkflowManager = workflowManager ?? throw new ArgumentNullException(nameof(workflowManager));
            _FeatureToggle = featureToggle ?? throw new ArgumentNullException(nameof(featureToggle));
            _StringLocalizer = stringLocalizer ?? throw new ArgumentNullException(nameof(stringLocalizer));
            _Dispatcher = dispatcher ?? throw new ArgumentNullException(nameof(dispatcher));
            _ExecutionGraphService = executionGraphService ?? throw new ArgumentNullException(nameof(executionGraphService));
            _ServiceProvider = serviceProvider ?? throw new ArgumentNullException(nameof(serviceProvider));
            History = history ?? throw new ArgumentNullException(nameof(history));
            _FileList = fileList;
            _ExecuteWorkflowFactory = executeWorkflowFactory ?? throw new ArgumentNullException(nameof(executeWorkflowFactory));

            // Assigning the backing fields directly raises no property change notifications during
            // construction.
            _AllWorkflows = _WorkflowManager.Workflows;
            _AllRecentlyUsedWorkflows = _WorkflowManager.RecentlyUsedWorkflows;

            // Both node lists are sorted by their localized button text, so the order in the menus
            // follows the current language rather than the order written above. The text is each
            // node type's localized display name.
            AdvancedNodes = AdvancedNodes.OrderBy(x => x.GetLocalizedDisplayName(_StringLocalizer)).ToList();
            FilterNodes = FilterNodes.OrderBy(x => x.GetLocalizedDisplayName(_StringLocalizer)).ToList();

            // Hooks up every IRecipient handler on this class with the messenger given to the base
            // constructor.
            Messenger.RegisterAll(this);

            // Each flag takes the value that IsFeatureEnabled returns for its feature, read once
            // here; later license changes are not picked up by this code.
            IsAddFilterNodesDisabled = _FeatureToggle.IsFeatureEnabled(LicenseFeature.AddFilterNode);

            IsAddAdvancedNodesDisabled = _FeatureToggle.IsFeatureEnabled(LicenseFeature.AddAdvancedNodes);

            AreWorkflowActionsDisabled = _FeatureToggle.IsFeatureEnabled(LicenseFeature.LicenseAdministration);

            IsOutputFormatDisabled = _FeatureToggle.IsFeatureEnabled(LicenseFeature.SetOutputFormat);
        }

        void IRecipient<DuplicateNodeMessage>.Receive(DuplicateNodeMessage obj)
        {
            WorkflowViewModel? workflow = SelectedWorkflow;

            // Messages about a node that is not in the selected workflow are ignored, as are all
            // messages when nothing is selected.
            if (workflow is not null)
            {
                if (workflow.Nodes.Contains(obj.Node))
                {
                    INode duplicateNode = _WorkflowManager.DuplicateNode(obj.Node);

                    // IsDuplicating is true only for the duration of the Add call, so anything the
                    // Add triggers synchronously sees the copy as being duplicated. Copies that
                    // are not a BaseNode are added without the flag.
                    if (duplicateNode is BaseNode duplicateBaseNode)
                    {
                        duplicateBaseNode.IsDuplicating = true;
                    }

                    workflow.Nodes.Add(duplicateNode);

                    if (duplicateNode is BaseNode dupNode)
                    {
                        dupNode.IsDuplicating = false;
                    }
                }
            }
        }

        void IRecipient<InputRemovedMessage>.Receive(InputRemovedMessage message)
        {
            // Removal targets only the selected workflow, and nothing happens when none is
            // selected.
            if (SelectedWorkflow is not null)
            {
                SelectedWorkflow.Nodes.Remove(message.Node);
            }
        }

        /// <summary>
        /// These flag setters raise PropertyChanged only when the value differs.
        /// </summary>
        public bool IsOutputFormatDisabled
        {
            get => _IsOutputFormatDisabled;
            set => SetProperty(ref _IsOutputFormatDisabled, value);
        }

        public bool IsAddFilterNodesDisabled
        {
            get => _IsAddFilterNodesDisabled;
            set => SetProperty(ref _IsAddFilterNodesDisabled, value);
        }

        public bool IsAddAdvancedNodesDisabled
        {
            get => _IsAddAdvancedNodesDisabled;
            set => SetProperty(ref _IsAddAdvancedNodesDisabled, value);
        }

        private bool _IsOutputFormatDisabled;
        private bool _IsAddFilterNodesDisabled;
        private bool _IsAddAdvancedNodesDisabled;

        public bool AreWorkflowActionsDisabled
        {
            get => _AreWorkflowActionsDisabled;
            set => SetProperty(ref _AreWorkflowActionsDisabled, value);
        }

        private bool _AreWorkflowActionsDisabled;

        /// <summary>
        /// Set once in the constructor and never null.
        /// </summary>
        public IWorkflowHistory History { get; }

        /// <summary>
        /// The toolkit generates a command named AddAdvancedNodeCommand from this method; nothing
        /// is awaited, so it completes synchronously.
        /// </summary>
        [RelayCommand]
        private async Task AddAdvancedNode(Type nodeType)
        {
            OnAddNode(nodeType);
        }

        private void OnAddNode(Type? nodeType)
        {
            WorkflowViewModel? workflow = SelectedWorkflow;
            // A null type or no selected workflow makes this a no-op.
            if ((nodeType is not null) && workflow is not null)
            {
                INode node = _WorkflowManager.CreateNode(nodeType);

                workflow.Nodes.Add(node);
                // Marks the workflow as changed after the node is added through the
                // manager-created instance.
                workflow.IsModified = true;
            }
        }
    }
}
