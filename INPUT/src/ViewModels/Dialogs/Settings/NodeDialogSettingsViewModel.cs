/*
 * Generic base class for node settings dialogs. Setting Node raises a change notification for
 * DialogTitle, recomputes IsLiteMode and then awaits a virtual hook that subclasses override to
 * load node-specific state. The title fills a localized template with the node's display name.
 * Lite mode depends on both the node's type and a license feature toggle.
 */
using System;
using System.Globalization;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Interfaces;
using INPUT.Lib.Common.Licensing;
using INPUT.Properties;
using INPUT.ViewModels.Nodes;

namespace INPUT.ViewModels.Dialogs.Settings;

public abstract partial class NodeDialogSettingsViewModel<TNode> : DialogViewModel
    where TNode : INode
{
    public NodeDialogSettingsViewModel(
        ILocalizer stringLocalizer,
        IFeatureToggle featureToggle,
        IMessenger messenger,
        IDispatcher dispatcher)
        : base(messenger, dispatcher)
    {
        StringLocalizer = stringLocalizer ?? throw new ArgumentNullException(nameof(stringLocalizer));
        FeatureToggle = featureToggle ?? throw new ArgumentNullException(nameof(featureToggle));
    }

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(DialogTitle))]
    private TNode? _Node;

    /// <summary>
    /// When Node is null, the display name argument is null, and string.Format inserts empty text
    /// for it.
    /// </summary>
    public string DialogTitle => string.Format(
        CultureInfo.InvariantCulture,
        StringLocalizer.GetString(LocalizationKey.NodeSettings_SettingsTitle_Text),
        Node?.GetDisplayName());

    [ObservableProperty]
    private bool _IsLiteMode;

    protected ILocalizer StringLocalizer { get; }

    private IFeatureToggle FeatureToggle { get; }

    async partial void OnNodeChanged(TNode? value)
    {
        // The value can be null here when Node is cleared. The switch's discard arm then matches
        // it, so IsLiteMode becomes false.
        IsLiteMode = GetIsLiteMode(value!);
        // Subclasses also receive null in that case, despite the non-nullable parameter type.
        await NodeChanged(value!);
    }

    /// <summary>
    /// By default the hook does nothing and completes at once.
    /// </summary>
    protected virtual Task NodeChanged(TNode value)
        => Task.CompletedTask;

    protected bool GetIsLiteMode(TNode node)
    {
        var mode = node switch
        {
            FileGroupInputNode _ => true,
            FileInputNode _ => true,
            _ => false,
        };

        // The result is true only for file or file-group input nodes, and only when the feature is
        // enabled. For example, a FileInputNode with the feature disabled gives false.
        return mode && FeatureToggle.IsFeatureEnabled(LicenseFeature.Node__Settings__AdvancedSettings);
    }
}
