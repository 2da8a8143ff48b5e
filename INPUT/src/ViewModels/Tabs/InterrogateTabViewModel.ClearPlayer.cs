/*
 * Resets the interrogation player and reacts to three messages: metadata export, hotkeys and
 * metadata reload. ClearPlayerAsync stops video playback, drops the loaded metadata, context node
 * and focused subclip, resets the range to 0–100, and cancels pending loads. Each message handler
 * awaits its work and discards OperationCanceledException, so a cancelled load or command ends
 * quietly.
 */
using System;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using Esri.ArcGISRuntime.Geometry;
using INPUT.Commands;
using INPUT.Interfaces;
using INPUT.Messages;
using INPUT.Models;
using INPUT.Properties;
using INPUT.ViewModels.Nodes;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Microsoft.FeatureManagement;
using Microsoft.Win32;
using INPUT.Lib.Extensions;
using INPUT.Lib.Models;
using INPUT.Lib.NodeData;
using INPUT.Views.Mapping;

namespace INPUT.ViewModels.Tabs;

public partial class InterrogateTabViewModel :
        PlaybackViewModelBase,
        IDisposable,
        IRecipient<RequestInterrogateMessage>,
        IRecipient<HotKeyClickedMessage>,
        IRecipient<InterrogatedFileRemovedMessage>,
        IRecipient<NodeSettingsUpdated>,
        IRecipient<ReloadMetadataMessage>,
        IRecipient<ApplicationShutDownMessage>,
        IRecipient<InputRemovedMessage>,
        IRecipient<ExportMetadataMessage>,
        IRecipient<RequestTabChangeMessage>,
        IRecipient<ProjectSettingsChangedMessage>,
        IRecipient<SeekToPositionMessage>,
        IRecipient<InterrogateListContextChanged>,
        IRecipient<ProjectLoadedMessage>,
        IWaveformPlayer,
        INotifyPropertyChanged
{
    public async Task ClearPlayerAsync()
    {
        try
        {
            await VideoPlayerViewModel.StopAsync().ConfigureAwait(false);

            // The counter is raised while the state below is reset and lowered in the finally
            // block, so it returns to its prior level even if a setter throws.
            Interlocked.Increment(ref _IsClearingPlayer);
            MetadataViewModel = null;
            ReferenceContextNode = null;
            FocusedSubclip = null;
            RangeStart = 0;
            RangeEnd = 100;
            // Cancellation is handed to the task runner rather than invoked inline.
            _TaskRunner.Run(LoadCancelManager.Cancel);
        }
        finally
        {
            Interlocked.Decrement(ref _IsClearingPlayer);
            // An empty property name tells bindings that every property may have changed.
            OnPropertyChanged(string.Empty);
        }
    }

    async void IRecipient<ExportMetadataMessage>.Receive(ExportMetadataMessage message)
    {
        // Disposing the deferral at the end of the method signals that the export has finished.
        using var deferral = message.GetDeferral();

        // Only selected nodes that are file or stream inputs are exported.
        await ExportNodesMetadata(FileList.GetSelectedNodes().Where(node => node is BaseFileInputNode or StreamInputNode).ToArray()).ConfigureAwait(false);
    }

    async void IRecipient<HotKeyClickedMessage>.Receive(HotKeyClickedMessage message)
    {
        if (!IsFileBeingInterrogated)
            return;

        // A null command means no binding exists for this key and modifier combination.
        var command = KeyCommand(message.Key, message.Modifiers);
        if (command == null) return;

        try
        {
            await command.ExecuteIfAbleAsync(null).ConfigureAwait(false);
        }
        catch (OperationCanceledException)
        {
        }
    }

    async void IRecipient<ReloadMetadataMessage>.Receive(ReloadMetadataMessage message)
    {
        // Reload applies only to a node still being interrogated that resolves to a file input
        // node.
        if (message.FileNodeData.State != InputNodeState.BeingInterrogated) return;

        var fileNode = message.FileNodeData.GetNode() as BaseFileInputNode;
        if (fileNode == null) return;

        try
        {
            await LoadNodeFile(fileNode).ConfigureAwait(false);
        }
        catch (OperationCanceledException)
        {
        }
    }

}
