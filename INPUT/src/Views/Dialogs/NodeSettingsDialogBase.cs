/*
 * Hosts the settings editor for one node, with an optional image preview. When the DataContext
 * becomes a node dialog view model that carries a node, LoadFromNode builds the node's settings
 * and additional options and applies the lite-mode enabled and read-only rules. It then calls
 * SetupPreviewAsync, which reads the ancestor image for original dimensions and subscribes to
 * settings that affect the preview. After setup, setting changes or toggling
 * IncludeThisNodeInPreview reload the preview through LoadPreviewImageAsync, which a semaphore
 * serializes. Closing with a true result commits every setting and sends NodeSettingsUpdated with
 * the changed values; any other close reverts them.
 */
using CommunityToolkit.Mvvm.Messaging;

using INPUT.Converters;
using INPUT.Interfaces;
using INPUT.Lib;
using INPUT.Lib.Common.Licensing;
using INPUT.Lib.ComponentModel;
using INPUT.Lib.Utilities;
using INPUT.Localization;
using INPUT.Messages;
using INPUT.Properties;
using INPUT.Services;
using INPUT.ViewModels;
using INPUT.ViewModels.Dialogs;
using INPUT.ViewModels.Nodes;
using INPUT.ViewModels.Settings;
using INPUT.ViewModels.Settings.AdditionalOptions;

using Microsoft.Extensions.DependencyInjection;

using NLog;

using System.ComponentModel.DataAnnotations;
using System.Diagnostics;
using System.Globalization;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Media;

namespace INPUT.Views.Dialogs;

public abstract class NodeSettingsDialogBase : BaseDialog
{
    private readonly IBitmapService _BitmapService;
    private readonly IFeatureToggle _FeatureToggle;
    private readonly IMessenger _Messenger;
    private readonly IServiceProvider _ServiceProvider;
    private readonly Properties.ILocalizer _StringLocalizer;
    /// <summary>
    /// Gates LoadPreviewImageAsync. LoadFromNode clears it and SetupPreviewAsync sets it only after
    /// dimensions and subscriptions are in place, so preview requests raised during setup return
    /// without loading.
    /// </summary>
    private bool _CanLoadPreview;
    /// <summary>
    /// Counts overlapping preview loads. Each IsLoading = true adds one and each IsLoading = false
    /// subtracts one.
    /// </summary>
    private int _IsLoadingCount;
    /// <summary>
    /// Assigned in LoadFromNode; until then it holds null despite the non-nullable type.
    /// </summary>
    private Type _NodeType = null!;

    public static readonly DependencyProperty SettingsProperty = DependencyProperty.Register(nameof(Settings), typeof(IList<Setting>), typeof(NodeSettingsDialogBase));

    /// <summary>
    /// The change callback forwards to the virtual OnPreviewImageChanged hook so derived dialogs
    /// can react to a new image.
    /// </summary>
    public static readonly DependencyProperty PreviewImageProperty = DependencyProperty.Register(nameof(PreviewImage), typeof(ImageSource), typeof(NodeSettingsDialogBase), new PropertyMetadata(OnPreviewImageChanged));

    public static readonly DependencyProperty AdditionalOptionsProperty = DependencyProperty.Register(nameof(AdditionalOptions), typeof(IList<IAdditionalOption>), typeof(NodeSettingsDialogBase));
    public static readonly DependencyProperty ShowImagePreviewProperty = DependencyProperty.Register(nameof(ShowImagePreview), typeof(bool), typeof(NodeSettingsDialogBase));

    public static readonly DependencyProperty ShowResetCropSettingsProperty = DependencyProperty.Register(nameof(ShowResetCropSettings), typeof(bool), typeof(NodeSettingsDialogBase));

    public static readonly DependencyProperty ImagePreviewMessageProperty = DependencyProperty.Register(nameof(ImagePreviewMessage), typeof(string), typeof(NodeSettingsDialogBase));

    /// <summary>
    /// Every value change runs LoadPreviewImageAsync, which returns early until _CanLoadPreview is
    /// set.
    /// </summary>
    public static readonly DependencyProperty IncludeThisNodeInPreviewProperty = DependencyProperty.Register(nameof(IncludeThisNodeInPreview), typeof(bool), typeof(NodeSettingsDialogBase), new PropertyMetadata(OnIncludeThisNodeInPreview));

    public static readonly DependencyProperty ShowOriginalDimensionsProperty = DependencyProperty.Register(nameof(ShowOriginalDimensions), typeof(bool), typeof(NodeSettingsDialogBase));

    public static readonly DependencyProperty ShowPadHowToTextProperty = DependencyProperty.Register(nameof(ShowPadHowToText), typeof(bool), typeof(NodeSettingsDialogBase));
    /// <summary>
    /// Written by the IsLoading setter with the last value assigned, while the IsLoading getter
    /// reports the shared counter instead.
    /// </summary>
    public static readonly DependencyProperty IsLoadingProperty = DependencyProperty.Register(nameof(IsLoading), typeof(bool), typeof(NodeSettingsDialogBase));
    /// <summary>
    /// Width and height are held as invariant-culture strings so they can be copied straight into
    /// SizeSetting text values.
    /// </summary>
    public static readonly DependencyProperty OriginalImageWidthProperty = DependencyProperty.Register(nameof(OriginalImageWidth), typeof(string), typeof(NodeSettingsDialogBase));

    public static readonly DependencyProperty OriginalImageHeightProperty = DependencyProperty.Register(nameof(OriginalImageHeight), typeof(string), typeof(NodeSettingsDialogBase));

    /// <summary>
    /// Each service that is passed as null is resolved from Locator. The protected parameterless
    /// constructor passes null for all five.
    /// </summary>
    private NodeSettingsDialogBase(
        IBitmapService? bitmapService = null,
        IFeatureToggle? featureToggle = null,
        Properties.ILocalizer? stringLocalizer = null,
        IMessenger? messenger = null,
        IServiceProvider? serviceProvider = null)
    {
        _BitmapService = bitmapService ?? Locator.GetRequiredService<IBitmapService>();
        _FeatureToggle = featureToggle ?? Locator.GetRequiredService<IFeatureToggle>();
        _StringLocalizer = stringLocalizer ?? Locator.GetRequiredService<Properties.ILocalizer>();
        _Messenger = messenger ?? Locator.GetRequiredService<IMessenger>();
        _ServiceProvider = serviceProvider ?? Locator.GetRequiredService<IServiceProvider>();
        // The preview area starts with the loading message until a load replaces it.
        ImagePreviewMessage = _StringLocalizer.GetString(LocalizationKey.NodeSettings_Preview_LoadingPreview_Text);
        // All node-dependent loading starts from this handler, so nothing node-specific is ready
        // until a suitable DataContext is set.
        DataContextChanged += NodeSettingsDialogBase_DataContextChanged;
    }

    private static Logger Logger { get; } = LogManager.GetCurrentClassLogger();

    protected INode? Node { get; set; }

    protected string NodeDisplayName { get; set; } = string.Empty;

    /// <summary>
    /// Computed by GetIsLiteVersion in LoadFromNode and read by SetSettingsEnabledDisabled and
    /// IsReadOnlyForLiteMode.
    /// </summary>
    private bool IsLiteVersion { get; set; }

    public IList<Setting> Settings
    {
        get => (IList<Setting>)GetValue(SettingsProperty);
        set => SetValue(SettingsProperty, value);
    }

    private static void OnPreviewImageChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        ((NodeSettingsDialogBase)d).OnPreviewImageChanged();
    }

    /// <summary>
    /// Empty by default; overrides run each time PreviewImage changes.
    /// </summary>
    protected virtual void OnPreviewImageChanged() { }

    public ImageSource? PreviewImage
    {
        get => (ImageSource?)GetValue(PreviewImageProperty);
        set => SetValue(PreviewImageProperty, value);
    }

    public IList<IAdditionalOption>? AdditionalOptions
    {
        get => (IList<IAdditionalOption>?)GetValue(AdditionalOptionsProperty);
        set => SetValue(AdditionalOptionsProperty, value);
    }

    public bool ShowImagePreview
    {
        get => (bool)GetValue(ShowImagePreviewProperty);
        set => SetValue(ShowImagePreviewProperty, value);
    }

    public bool ShowResetCropSettings
    {
        get => (bool)GetValue(ShowResetCropSettingsProperty);
        set => SetValue(ShowResetCropSettingsProperty, value);
    }

    public string ImagePreviewMessage
    {
        get => (string)GetValue(ImagePreviewMessageProperty);
        set => SetValue(ImagePreviewMessageProperty, value);
    }

    /// <summary>
    /// Any IncludeThisNodeInPreview change, whether from the UI, OnSettingChanged or
    /// SetupPreviewAsync, triggers a preview reload here.
    /// </summary>
    private static async void OnIncludeThisNodeInPreview(object? d, DependencyPropertyChangedEventArgs e)
    {
        await ((NodeSettingsDialogBase)d!).LoadPreviewImageAsync();
    }

    public bool IncludeThisNodeInPreview
    {
        get => (bool)GetValue(IncludeThisNodeInPreviewProperty);
        set => SetValue(IncludeThisNodeInPreviewProperty, value);
    }

    public bool ShowOriginalDimensions
    {
        get => (bool)GetValue(ShowOriginalDimensionsProperty);
        set => SetValue(ShowOriginalDimensionsProperty, value);
    }

    public bool ShowPadHowToText
    {
        get => (bool)GetValue(ShowPadHowToTextProperty);
        set => SetValue(ShowPadHowToTextProperty, value);
    }

    public bool IsLoading
    {
        // Example: two loads start, so the count is 2; one finishes, so the count is 1 and this
        // still returns true, even though the property was just set to false.
        get => _IsLoadingCount > 0;
        set
        {
            // Interlocked keeps the counter consistent if loads overlap.
            _ = Interlocked.Add(ref _IsLoadingCount, value ? 1 : -1);
            SetValue(IsLoadingProperty, value);
        }
    }

    public string OriginalImageWidth
    {
        get => (string)GetValue(OriginalImageWidthProperty);
        set => SetValue(OriginalImageWidthProperty, value);
    }

    public string OriginalImageHeight
    {
        get => (string)GetValue(OriginalImageHeightProperty);
        set => SetValue(OriginalImageHeightProperty, value);
    }

    /// <summary>
    /// Allows one preview render at a time; LoadPreviewImageAsync waits on it and releases it in
    /// its finally block.
    /// </summary>
    private readonly SemaphoreSlim _PreviewLock = new(1, 1);

    protected NodeSettingsDialogBase() : this(null, null, null, null, null) { }

    [DebuggerStepThrough]
    private async void NodeSettingsDialogBase_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
        try
        {
            // Any other DataContext, or a view model without a node, leaves the dialog unloaded.
            if (e.NewValue is not INodeDialogViewModel viewModel ||
                viewModel.Node is not INode node)
            {
                return;
            }

            await LoadFromNode(node);
        }
        catch (Exception exc) when (Telemetry.Exception(exc)) { }
    }

    /// <summary>
    /// Lite mode applies only to file input and file group input nodes, and only when the lite
    /// licence feature is enabled; all other node types are fully editable.
    /// </summary>
    private bool GetIsLiteVersion()
        => (_NodeType == typeof(FileGroupInputNode) || _NodeType == typeof(FileInputNode)) &&
                _FeatureToggle.IsFeatureEnabled(LicenseFeature.INPUTLiteVersion);


    /// <summary>
    /// Runs after Node, node type, display name and crop flag are set, but before Settings and
    /// AdditionalOptions exist.
    /// </summary>
    protected virtual void LoadOptional(INode node) { }

    private async Task LoadFromNode(INode node)
    {
        // Blocks preview loads until SetupPreviewAsync finishes for this node.
        _CanLoadPreview = false;

        Node = node ?? throw new ArgumentNullException(nameof(node));
        _NodeType = node.GetType();
        NodeDisplayName = NodeMixins.GetDisplayName(node);
        ShowResetCropSettings = _NodeType == typeof(CropNode);
        LoadOptional(node);
        Dialog.SetDialogTitle(this, _StringLocalizer.GetString(LocalizationKey.NodeSettings_SettingsTitle_Text, NodeDisplayName));
        // A new list is built on each load. Settings that already have a Container keep it; the
        // rest point at this list.
        Settings = [.. SettingsBuilder.GetAllSettings(node, _ServiceProvider)];
        foreach (Setting setting in Settings)
        {
            setting.Container ??= Settings;
        }

        // Must run before SetSettingsEnabledDisabled, which dereferences AdditionalOptions.
        LoadAdditionalOptions(node);
        // Depends on _NodeType, which is assigned earlier in this method.
        IsLiteVersion = GetIsLiteVersion();
        SetSettingsEnabledDisabled();
        await SetupPreviewAsync();
    }

    private void SetSettingsEnabledDisabled()
    {
        foreach (Setting setting in Settings)
        {
            // Example: in lite mode every setting is disabled. Outside lite mode a setting is
            // disabled only when it is force-disabled.
            setting.IsSettingEnabled = !IsLiteVersion && !setting.IsForceDisabled;
            setting.IsSettingReadonlyForLiteMode = IsReadOnlyForLiteMode(setting);
            // Read-only when lite mode forbids editing or when the setting is force read-only.
            // Only an explicit false for IsLiteModeEditAllowed counts as forbidding.
            setting.IsSettingReadonly = setting.IsSettingReadonlyForLiteMode || setting.IsForceReadOnly;
        }

        foreach (IAdditionalOption option in AdditionalOptions!)
        {
            // Additional options follow lite mode alone; they have no force-disabled flag here.
            option.IsSettingEnabled = !IsLiteVersion;
        }
    }

    private bool IsReadOnlyForLiteMode(Setting setting)
        => IsLiteVersion && setting.IsLiteModeEditAllowed == false;

    /// <summary>
    /// Clears the suppression flag and runs OnSettingChanged once, so a batch of edits causes at
    /// most one preview refresh.
    /// </summary>
    private void EndBatchSettingsUpdate()
    {
        _IgnoreSettingChanges = false;
        OnSettingChanged(null, EventArgs.Empty);
    }

    /// <summary>
    /// While the returned DisposableCallback is outstanding, OnSettingChanged ignores changes; the
    /// callback it wraps is EndBatchSettingsUpdate.
    /// </summary>
    protected IDisposable BatchSettingsUpdate()
    {
        _IgnoreSettingChanges = true;

        return new DisposableCallback(EndBatchSettingsUpdate);
    }

    private bool _IgnoreSettingChanges;
    [DebuggerStepThrough]
    private async void OnSettingChanged(object? sender, EventArgs e)
    {
        try
        {
            if (_IgnoreSettingChanges)
            {
                return;
            }

            if (IncludeThisNodeInPreview)
            {
                await LoadPreviewImageAsync();
            }
            else if (SettingsAreValid())
            {
                IncludeThisNodeInPreview = true;
            }
        }
        catch (Exception exc) when (Telemetry.Exception(exc)) { }
    }

    private void LoadAdditionalOptions(INode node)
    {
        // A fresh list is built each time. Only options that implement IRequestClose get a
        // handler, and OnCloseRequested removes the same handlers.
        AdditionalOptions = [.. global::INPUT.ViewModels.Settings.AdditionalOptions.AdditionalOptions.Get(node)];

        foreach (IRequestClose vm in AdditionalOptions.OfType<IRequestClose>())
        {
            vm.RequestClose += OptionRequestedClose;
        }
    }

    private void OptionRequestedClose(object? sender, EventArgs args)
    {
        // An option asking to close is treated as a cancel, so all settings are reverted.
        OnCloseRequested(false);
    }

    protected override void OnCloseRequested(bool result)
    {
        if (result)
        {
            List<ChangedProperty> changes = [];
            foreach (Setting setting in Settings)
            {
                // Only settings whose old and updated values differ are reported, but every
                // setting is committed.
                ChangedProperty changed = setting.GetChanged();
                if (changed.OldValue != changed.UpdatedValue)
                {
                    changes.Add(changed);
                }
                setting.CommitValue();
            }

            NodeSettingsUpdated changedMessage = new(Node!, changes);
            // The message goes once to recipients registered with a channel token for this node,
            // and once to recipients registered without a token.
            _Messenger.Send(changedMessage, new NodeSettingsUpdated.Channel
            {
                Node = Node!
            });
            _Messenger.Send(changedMessage);
        }
        else
        {
            foreach (Setting setting in Settings)
            {
                // Restores values, including any that LoadPreviewImageAsync committed while
                // rendering previews.
                setting.RevertValue();
            }
        }

        foreach (IRequestClose vm in AdditionalOptions!.OfType<IRequestClose>())
        {
            vm.RequestClose -= OptionRequestedClose;
        }
    }

    /// <summary>
    /// With useCurrentNode true, the preview is rendered for the node itself. Otherwise the first
    /// node from GetAllAncestorNodes is used, which shows the image before this node's processing.
    /// A null node, or no ancestor, returns null.
    /// </summary>
    private async Task<ImageSource?> LoadPreviewImageAsync(INode? node, bool useCurrentNode)
    {
        if (node is null)
        {
            return null;
        }

        if (useCurrentNode)
        {
            ImageSource? imageSource = await _BitmapService.GetPreviewForNode(node);
            return imageSource;
        }

        node = node.GetAllAncestorNodes().FirstOrDefault();
        if (node is null)
        {
            return null;
        }

        ImageSource? ancestorImageSource = await _BitmapService.GetPreviewForNode(node);
        return ancestorImageSource;
    }

    private async Task LoadPreviewImageAsync()
    {
        // Guards in order: preview hidden, no node yet, or setup not finished each skip the load
        // without touching IsLoading.
        if (!ShowImagePreview)
        {
            return;
        }

        if (Node is not INode node)
        {
            return;
        }

        if (!_CanLoadPreview)
        {
            return;
        }

        try
        {
            // IsLoading is raised before waiting on the lock, so a queued request already counts
            // as loading.
            IsLoading = true;
            await _PreviewLock.WaitAsync();
            // A node with no inputs has nothing to preview, so the user is asked to connect nodes
            // instead.
            if (!node.GetInputNodes().Any())
            {
                ImagePreviewMessage = _StringLocalizer.GetString(LocalizationKey.NodeSettings_Preview_ConnectNodes_Text);
                PreviewImage = null;
                return;
            }

            // Invalid settings only block the preview when this node's own output is shown; the
            // ancestor preview does not depend on them.
            if (IncludeThisNodeInPreview && !SettingsAreValid())
            {
                ImagePreviewMessage = _StringLocalizer.GetString(LocalizationKey.NodeSettings_Preview_AdjustSettings_Text);
                PreviewImage = null;
                return;
            }

            // Values are committed before rendering. A cancelled dialog later reverts them in
            // OnCloseRequested.
            foreach (Setting setting in Settings)
            {
                setting.CommitValue();
            }

            ImagePreviewMessage = _StringLocalizer.GetString(LocalizationKey.NodeSettings_Preview_LoadingPreview_Text);
            try
            {
                PreviewImage = await LoadPreviewImageAsync(node, IncludeThisNodeInPreview);
            }
            catch (Exception exc)
            {
                PreviewImage = null;
                Logger.Info(exc, "Preview error");
            }

            // A successful image clears the message.
            ImagePreviewMessage = PreviewImage is null ? _StringLocalizer.GetString(LocalizationKey.NodeSettings_Preview_NoPreview_Text) : null!;
        }
        finally
        {
            _PreviewLock.Release();
            IsLoading = false;
        }
    }

    private bool SettingsAreValid()
    {
        // Valid means no setting reports any error; an empty settings list counts as valid.
        return !Settings.SelectMany(x => x.GetErrors()).Any();
    }

    private async Task SetupPreviewAsync()
    {
        // The three flags come from attributes on the node's type. Original dimensions are also
        // shown whenever the image preview is shown.
        ShowPadHowToText = _NodeType?.GetCustomAttribute<ShowPadHowToTextAttribute>() is not null;
        ShowImagePreview = _NodeType?.GetCustomAttribute<ShowImagePreviewAttribute>() is not null;
        ShowOriginalDimensions = _NodeType?.GetCustomAttribute<ShowOriginalDimensionsAttribute>() is not null || ShowImagePreview;
        if (ShowImagePreview || ShowOriginalDimensions)
        {
            // The ancestor image supplies the input dimensions. ConfigureAwait(true) resumes on
            // the dispatcher thread that owns the dependency properties set afterwards.
            ImageSource? preview = await LoadPreviewImageAsync(Node, false).ConfigureAwait(true);

            if (preview is not null)
            {
                OriginalImageHeight = preview.Height.ToString(CultureInfo.InvariantCulture);
                OriginalImageWidth = preview.Width.ToString(CultureInfo.InvariantCulture);
            }

            foreach (Setting setting in Settings)
            {
                // Only settings marked as affecting the preview trigger reloads.
                if (setting.HasAttribute<UpdatesPreviewImageAttribute>())
                {
                    setting.PropertyChanged += OnSettingChanged;
                }

                if (setting is SizeSetting sizeSetting && sizeSetting.Width is not null && sizeSetting.Height is not null)
                {
                    // A width or height equal to the literal "SizeSetting_OriginalSize_Text" is
                    // replaced with the measured dimension, but only when a preview exists.
                    if (preview is not null && string.Equals(sizeSetting.Width, "SizeSetting_OriginalSize_Text", StringComparison.Ordinal))
                    {
                        sizeSetting.Width = OriginalImageWidth;
                    }

                    if (preview is not null && string.Equals(sizeSetting.Height, "SizeSetting_OriginalSize_Text", StringComparison.Ordinal))
                    {
                        sizeSetting.Height = OriginalImageHeight;
                    }

                    // Original dimensions are copied even when no preview was found, in which case
                    // they keep whatever OriginalImageWidth and OriginalImageHeight held before.
                    sizeSetting.OriginalWidth = OriginalImageWidth;
                    sizeSetting.OriginalHeight = OriginalImageHeight;
                }
                else if (preview is not null && setting is SizeSetting rowSetting)
                {
                    rowSetting.Height = preview.Height.ToString(CultureInfo.InvariantCulture);
                    rowSetting.OriginalHeight = rowSetting.Height;
                    rowSetting.Width = preview.Width.ToString(CultureInfo.InvariantCulture);
                    rowSetting.OriginalWidth = rowSetting.Width;
                }
            }

            // This may fire the IncludeThisNodeInPreview callback, but _CanLoadPreview is still
            // false, so the explicit load below is the one that renders.
            IncludeThisNodeInPreview = SettingsAreValid();
            _CanLoadPreview = true;
            // If only original dimensions are shown, this call returns at its ShowImagePreview
            // guard.
            await LoadPreviewImageAsync();
        }
    }
}
