/*
 * Dialog view model for renaming a narrative report node. Assigning Node copies the node's name
 * into Name, which is validated as required. Confirming writes Name back to the node, using a
 * localized default name when Name is null.
 */
using System;
using System.ComponentModel.DataAnnotations;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Interfaces;
using INPUT.Properties;
using INPUT.ViewModels.Nodes;

namespace INPUT.ViewModels.Dialogs.Settings;

public partial class NarrativeReportNodeSettingsViewModel : DialogViewModel
{
    public NarrativeReportNodeSettingsViewModel(
        IMessenger messenger,
        ILocalizer localizer,
        IDispatcher dispatcher)
        : base(messenger, dispatcher)
    {
        Localizer = localizer ?? throw new ArgumentNullException(nameof(localizer));
    }

    private ILocalizer Localizer { get; }

    [ObservableProperty]
    [NotifyDataErrorInfo]
    [Required]
    private string? _Name;

    [ObservableProperty]
    private NarrativeReportNode? _Node;

    [ObservableProperty]
    private NodeSettingsTab? _Selected;

    /// <summary>
    /// Generated hook that runs each time Node is set, so setting Node to null also clears Name.
    /// </summary>
    partial void OnNodeChanged(NarrativeReportNode? value)
    {
        Name = value?.Name;
    }

    protected override void OnAffirmative()
    {
        if (Node is { } node)
        {
            // Only null falls back to the default name. An empty string is written to the node
            // as-is.
            node.Name = Name ?? Localizer.GetString(LocalizationKey.Project_NarrativeReportNode_DefaultName_Text);
        }

        // The base call runs only after the node has been updated.
        base.OnAffirmative();
    }
}
