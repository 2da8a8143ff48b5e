/*
 * Drives the settings dialog for an input node. When a node is assigned, it loads the node's file
 * info and metadata, then fills the general, custom, map and forms sub-view-models from that node.
 * Confirming writes the custom, general and map edits back into the node before the base confirm
 * logic runs, while cancelling only detaches. While the dialog is open, the custom metadata's
 * Updated event tells the general settings to refresh, and both the confirm and cancel paths
 * unsubscribe it. The confirm command stays disabled while the custom settings report validation
 * errors.
 */
using CommunityToolkit.Mvvm;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Interfaces;
using INPUT.Lib;
using INPUT.Lib.FileList;
using INPUT.Lib.Indexing;
using INPUT.Lib.Models;
using INPUT.Lib.NodeData;
using INPUT.Lib.Utilities;
using INPUT.Models;
using INPUT.Properties;
using INPUT.ViewModels.Evidence;
using INPUT.ViewModels.Mapping;
using INPUT.ViewModels.Nodes;
using INPUT.ViewModels.Nodes.MetadataProviders;
using System.Threading.Tasks;

namespace INPUT.ViewModels.Dialogs.Settings;

public partial class InputNodeSettingsViewModel : NodeDialogSettingsViewModel<BaseInputNode>
{
    private IIndexService IndexService { get; }
    private IMetadataLoader MetadataLoader { get; }
    private IFileList FileList { get; }
    private IFileLoader FileLoader { get; }
    public GeneralNodeSettingsViewModel GeneralNodeSettings { get; }
    public CustomNodeSettingsViewModel CustomNodeSettings { get; }
    public MapViewModel MapViewModel { get; }
    public EformsTabViewModel EformsTabViewModel { get; }
    /// <summary>
    /// Supplies the token for each LoadMetadata call, which is shared by the file-info lookup and
    /// the index load.
    /// </summary>
    private CancellationManager MetadataCancellation { get; } = new();

    [ObservableProperty]
    private FfmpegMetadataViewModel? _MetadataViewModel;

    [ObservableProperty]
    private NodeSettingsTab _Selected;

    public InputNodeSettingsViewModel(Func<GeneralNodeSettingsViewModel> generalNodeSettingsFactory,
        Func<CustomNodeSettingsViewModel> customNodeSettingsFactory, Func<MapViewModel> mapViewModelFactory,
        Func<EformsTabViewModel> eformsTabViewModelFactory, ILocalizer stringLocalizer, IIndexService indexService,
        IMetadataLoader metadataLoader, IFileList fileList, IFeatureToggle featureToggle,
        IMessenger messenger, IFileLoader fileLoader, IDispatcher dispatcher) : base(stringLocalizer, featureToggle, messenger, dispatcher)
    {
        ArgumentNullException.ThrowIfNull(generalNodeSettingsFactory);
        ArgumentNullException.ThrowIfNull(customNodeSettingsFactory);
        ArgumentNullException.ThrowIfNull(mapViewModelFactory);
        ArgumentNullException.ThrowIfNull(eformsTabViewModelFactory);
        FileLoader = fileLoader ?? throw new ArgumentNullException(nameof(fileLoader));
        IndexService = indexService ?? throw new ArgumentNullException(nameof(indexService));
        MetadataLoader = metadataLoader ?? throw new ArgumentNullException(nameof(metadataLoader));
        FileList = fileList ?? throw new ArgumentNullException(nameof(fileList));
        FileLoader = fileLoader ?? throw new ArgumentNullException(nameof(fileLoader));
        GeneralNodeSettings = generalNodeSettingsFactory();
        CustomNodeSettings = customNodeSettingsFactory();
        MapViewModel = mapViewModelFactory();
        EformsTabViewModel = eformsTabViewModelFactory();
        // Re-raises CanExecuteChanged on the confirm command through the dispatcher whenever
        // validation errors change, so the button state follows CanExecuteAffirmative.
        CustomNodeSettings.ErrorsChanged += (_, _) =>
            AffirmativeCommand.DispatchCanExecuteChanged(dispatcher);
    }

    protected override bool CanExecuteAffirmative()
    {
        // Confirm requires both the base conditions and a custom settings section without
        // validation errors.
        return base.CanExecuteAffirmative() && !CustomNodeSettings.HasErrors;
    }

    /// <summary>
    /// The changed property names are ignored, so any update triggers the same refresh of the
    /// general settings.
    /// </summary>
    private void OnCustomMetadataPropertyChanged(object? sender, ReadOnlyMemory<string> propertyNames)
    {
        GeneralNodeSettings.CustomMetadataUpdated();
    }

    private async Task LoadMetadata(BaseInputNode? value)
    {
        if (value is not null)
        {
            // One token per call, used by both GetFileInfo and LoadIndexAsync below.
            var token = MetadataCancellation.GetNextToken();

            var fileInfo =
                await IndexService.GetFileInfo(value, FileList, FileLoader, token).ConfigureAwait(false);
            // Audio or video file nodes whose metadata was never loaded or failed first get a
            // metadata view model from the unknown-file loader.
            if (value is FileInputNode { ContentType: ContentType.Audio or ContentType.Video, MetadataLoadStatus: MetadataLoadStatus.None or MetadataLoadStatus.Fail })
            {
                MetadataViewModel = await MetadataLoader.LoadUnknownFileMetaData(value as FileInputNode)
                    .ConfigureAwait(false);
            }
            if (fileInfo is not null)
            {
                // When file info exists, this result replaces any view model set above. Hashes are
                // not awaited, and index-dependent items are refreshed only after the index has
                // loaded.
                MetadataViewModel = await MetadataLoader
                    .LoadFileMetadata(new MetadataRequest(fileInfo, value) { WaitForFileHashes = false }).ConfigureAwait(false);
                await fileInfo.LoadIndexAsync(token).ConfigureAwait(false);
                await MetadataViewModel.UpdateIndexDependentMetadataItems();
            }
        }
    }

    protected override void OnAffirmative()
    {
        // Detaches the handler added in NodeChanged before the edits are applied.
        if (GeneralNodeSettings.CustomMetadata is { } metadata)
            metadata.Updated -= OnCustomMetadataPropertyChanged;
        if (Node is { } node)
        {
            // Edits are written back only when a node is set; with no node, only the base confirm
            // runs.
            CustomNodeSettings.ApplyToNode(node);
            GeneralNodeSettings.ApplyToNode(node);
            MapViewModel.ApplyToNode(node);
        }
        base.OnAffirmative();
    }

    protected override void OnNegative()
    {
        if (GeneralNodeSettings.CustomMetadata is { } metadata)
        {
            metadata.Updated -= OnCustomMetadataPropertyChanged;
        }
        base.OnNegative();
    }

    protected override async Task NodeChanged(BaseInputNode? value)
    {
        await base.NodeChanged(value);
        // Metadata is loaded before the settings sections. Custom settings load before general
        // settings because general receives CustomNodeSettings.CustomMetadata. For a null node,
        // LoadMetadata does nothing.
        await LoadMetadata(value);
        CustomNodeSettings.LoadFromNode(value);
        GeneralNodeSettings.LoadFromNode(value, IsLiteMode, CustomNodeSettings.CustomMetadata);
        // Subscribes only when the general settings hold custom metadata, matching the conditional
        // unsubscribe on confirm and cancel.
        if (GeneralNodeSettings.CustomMetadata is { } metadata)
            metadata.Updated += OnCustomMetadataPropertyChanged;
        await MapViewModel.LoadFromNode(value);
        await EformsTabViewModel.LoadFromNode(value);
    }
}
