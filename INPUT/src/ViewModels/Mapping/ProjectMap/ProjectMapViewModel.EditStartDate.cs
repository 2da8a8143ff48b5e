/*
 * Edits a node's start date by loading its data and preparing the date/time dialog view model. It
 * returns whether the edit went ahead. For a file node it updates the UTC offset of each non-video
 * stream with a GPS location. For a stream node it shows the dialog only when the node has a GPS
 * location.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using INPUT.Lib;
using INPUT.Lib.Messages;
using INPUT.Models;
using INPUT.Services;
using INPUT.ViewModels.Mapping.ProjectMap.Annotations;
using INPUT.ViewModels.Nodes;
using INPUT.Views.Mapping.ProjectMap;

namespace INPUT.ViewModels.Mapping.ProjectMap;

/// <summary>
///     View model for the project map editor.
/// </summary>
public partial class ProjectMapViewModel : ObservableObject, IProjectMapSaveData, IHandleKeyPress
{
    public async Task<bool> EditNodeStartDate(BaseInputNode node)
    {
        // Loads node data first so the dialog view model sees the node's current values.
        await node.LoadNodeData(FileLoader, MetadataService).ConfigureAwait(false);
        var editNodeDateDialogViewModel = EditNodeDateTimeViewModelFactory();
        editNodeDateDialogViewModel.LoadNode(node);
        if (node is not StreamInputNode streamNode)
        {
            if (node is FileInputNode fileNode)
            {
                var list =
                    (from s in fileNode.Streams
                    where !s.Stream.IsVideo && HasGpsLocation(s) select s).ToList();
                if (list.Count == 0)
                {
                    return true;
                }

                // The dialog is shown only when the file node itself has a GPS location; otherwise
                // the streams are updated with whatever Offset the unshown dialog holds, or zero
                // if null.
                if (HasGpsLocation(fileNode) &&
                    !await DialogService.ShowDialog(editNodeDateDialogViewModel).ConfigureAwait(false))
                {
                    return false;
                }

                list.ForEach(delegate (StreamInputNode s)
                {
                    var zero = TimeSpan.Zero;
                    var offset = editNodeDateDialogViewModel.Offset ?? TimeSpan.Zero;
                    var num = TimeSpan.Zero;
                    // Streams at exactly 0,0 keep a zero GPS offset, and a missing creation time
                    // is passed as DateTimeOffset.MinValue.
                    if (s.Latitude != 0.0 || s.Longitude != 0.0)
                    {
                        zero = TimelineService.GetOffsetFromGPS("America/New_York",
                            s.Latitude, s.Longitude, s.MediaCreatedDateTime ?? DateTimeOffset.MinValue);
                    }

                    // With num always zero, a dialog offset of 2h and a GPS offset of -5h give a
                    // UTCOffset of -3h.
                    s.UTCOffset = offset + zero - num;
                    PropertiesViewModel.UpdateNode(s);
                });
                return true;
            }

            // Node types other than file or stream nodes report false.
            return false;
        }

        if (!HasGpsLocation(streamNode))
        {
            return true;
        }

        return await DialogService.ShowDialog(editNodeDateDialogViewModel).ConfigureAwait(false);
    }
}
