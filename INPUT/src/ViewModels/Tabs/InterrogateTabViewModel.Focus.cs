using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;

using Norderio.Ffmpeg;

using Xceed.Wpf.Toolkit;

using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;

using INPUT.Common;
using INPUT.Lib.Indexing;
using INPUT.Lib.Models;
using INPUT.Lib.Models.Framing;
using INPUT.Lib;
using INPUT.Messages;
using INPUT.ViewModels.FileList;
using INPUT.ViewModels.Nodes;

using Microsoft.Win32;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.FeatureManagement;

using INPUT.Interfaces;

namespace INPUT.ViewModels.Tabs;

/// <summary>
/// <seealso cref="PlaybackViewModelBase"/>
/// <seealso cref="IRecipient{T}"/>
/// </summary>
public partial class InterrogateTabViewModel : PlaybackViewModelBase,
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
    IWaveformPlayer
{
    /// <summary>
    /// Given the <paramref name="node"/> that was given, preview it's movements
    /// </summary>
    /// <param name="node">The requested item to locate and preview</param>
    /// <param name="token">The cancellation token</param>
    /// <returns></returns>
    public async Task<bool> Focus(BaseInputNode? node, CancellationToken token)
    {
        token.ThrowIfCancellationRequested();

        // A file node whose metadata is already loaded, or having no open file, ends here with
        // false before any seek or change to the focused subclip.
        if (node is BaseFileInputNode { MetadataLoadStatus: MetadataLoadStatus.Success } ||
            this.CurrentFile is not { } currentFile)
        {
            return false;
        }

        if (node is MarkerInputNode { SourceFrame: not null } markNode)
        {
            await this.JumpTo(markNode.SourceFrame, token).ConfigureAwait(false);
            // A marker with a source frame is seeked to but still reports false, and the focused
            // subclip is left as it was.
            return false;
        }

        if (node is ISubclipNode subclipNode and { Subclip.StartingFrame: not null } &&
            subclipNode.Subclip is { } subclip)
        {
            // The size recorded on the subclip is taken from the current file's source path, not
            // from a file of the subclip's own, and is left unchanged when that path is missing or
            // the file does not exist.
            if (currentFile.SourceFilePath is { } filePath &&
                new FileInfo(filePath) is { } fileInfo &&
                fileInfo.Exists)
            {
                subclip.FileSize = fileInfo.Length;
            }

            // The focused subclip is set before the seek, so it is already updated if the seek
            // throws or is cancelled.
            this.FocusedSubclip = subclipNode;
            await this.JumpTo(subclip.StartingFrame, token).ConfigureAwait(false);
        }
        else
        {
            // Any other node, including a subclip without a starting frame, clears the focused
            // subclip and still returns true.
            this.FocusedSubclip = null;
        }

        return true;
    }

    public async Task FocusNodeAsync(BaseInputNode? node, CancellationToken token)
    {
        await this.Focus(node, token).ConfigureAwait(false);
    }

    [RelayCommand]
    private async Task OnExportNodeMetadata(IInputNode inputNode)
    {
        if (inputNode is not null)
        {
            var message = new ExportSelectedItemsMessage(new List<IInputNode> { inputNode });
            this.Messenger.Send(message);
            // Waits until a recipient completes the message, so the command stays busy for the
            // whole export.
            await message.WaitAsync(default, default).ConfigureAwait(false);
        }
    }

    [RelayCommand]
    private async Task OnExportMetadata()
    {
        // ToList never yields null, so this branch always runs, even when no selected node is
        // among the references.
        if (this.FileList.GetSelectedNodes().Intersect(this.References).ToList() is { } selection)
        {
            await this.ExportNodesMetadata(selection).ConfigureAwait(false);
        }
    }

    /// <summary>
    /// Returns a <see cref="MarkInFrame"/> that spans from the key frame preceding
    /// <paramref name="frame"/> up to <paramref name="frame"/>, together with the
    /// distance between the two.
    /// </summary>
    /// <param name="frame">
    /// The frame to measure to; the current frame when not given.
    /// </param>
    /// <returns>
    /// The resulting <see cref="MarkInFrame"/>, or <c>null</c> when there is no index,
    /// no frame, or no preceding key frame.
    /// </returns>
    public async Task<MarkInFrame?> CalculateDistance(Frame? frame = null)
    {
        if (this.CurrentFile?.Index is not { } index)
        {
            return default;
        }

        // Falls back to the current frame only when no frame was passed.
        frame ??= this.CurrentFrame;
        if (frame is null)
        {
            return default;
        }

        // The key frame lookup ignores cancellation.
        if (await index.GetPreviousKeyFrame(frame, CancellationToken.None).ConfigureAwait(false) is not { } keyFrame)
        {
            return default;
        }

        return new MarkInFrame(
            keyFrame, frame, await index.GetDistance(keyFrame, frame).ConfigureAwait(false));
    }
}
