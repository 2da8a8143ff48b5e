/*
 * Holds an editable copy of a node's metadata and timeline indicator color for a settings dialog.
 * LoadFromNode must run first: it clones the node's metadata twice, one copy to edit and one kept
 * as a baseline, and ties edits to revalidation. ApplyToNode then compares the two copies to write
 * changes back.
 */
using Norderio.Ffmpeg.Models;

using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

using INPUT.Lib.NodeData;
using INPUT.ViewModels.Nodes;

namespace INPUT.ViewModels.Dialogs.Settings;

public partial class CustomNodeSettingsViewModel : ObservableValidator
{
    [ObservableProperty][DisplayNameValid] private Metadata _CustomMetadata = null!;
    [ObservableProperty] private Color? _TimelineIndicatorColor = null!;

    private Metadata OriginalMetadata { get; set; } = null!;
    public bool HasTimelineIndicatorColor { get; private set; } = false!;

    public void LoadFromNode(BaseInputNode value)
    {
        // The pattern only rejects null, so a null node leaves all state from any earlier load in
        // place.
        if (value is {} typedNode)
        {
            var original = typedNode.NodeMetadata;
            if (original is {} nodeMetadata)
            {
                this.CustomMetadata = nodeMetadata.Clone();
                // Each edit raises Updated, which reruns the DisplayNameValid check on the edited
                // copy.
                this.CustomMetadata.Updated +=CustomMetadata_Updated;
                this.OriginalMetadata = nodeMetadata.Clone();
            }
            else
            {
                // Reset so metadata loaded from an earlier node does not carry over when this view
                // model is reused.
                this.CustomMetadata = null!;
                this.OriginalMetadata = null!;
            }

            if (value is IHaveTimelineIndicatorColor tigColor)
            {
                this.TimelineIndicatorColor = tigColor.TimelineIndicatorColor;
                this.HasTimelineIndicatorColor = true;
            }
            else
            {
                this.TimelineIndicatorColor = default;
                this.HasTimelineIndicatorColor = false;
            }
        }
    }

    private void CustomMetadata_Updated(object? sender, ReadOnlyMemory<string> e)
    {
        ValidateProperty(CustomMetadata, nameof(CustomMetadata));
    }

    public void ApplyToNode(BaseInputNode node)
    {
        if (OriginalMetadata is { } original)
        {
            if (CustomMetadata is { } custom)
            {
                // Entries of the baseline that the edited copy does not contain are removed by key
                // before the merge, so keys deleted in the dialog also leave the node.
                var keysOnlyInOriginal = original.Except(custom).Select(a => a.Key);
                foreach (var key in keysOnlyInOriginal)
                {
                    node.NodeMetadata!.Remove(key);
                }

                node.NodeMetadata!.MergeMetadata(custom);
            }
        }

        // If the loaded node had no color, this writes null.
        if (node is IHaveTimelineIndicatorColor typedNode)
        {
            typedNode.TimelineIndicatorColor =  this.TimelineIndicatorColor;
        }
    }
}
