/*
 * Tracks per-file playback state for a playback tab: whether the frame index is loaded, how long
 * the selected stream plays, and whether frame stepping is allowed. Setting IndexLoaded refreshes
 * the previous and next frame commands and, once the index is loaded, reveals GPMF metadata items.
 * The duration and step checks read the current file, its metadata and index, and the video
 * player's current stream. Subclasses hook in through the empty virtual change methods.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using INPUT.Lib;
using CommunityToolkit.Mvvm;
using CommunityToolkit.Mvvm.ComponentModel;
using INPUT.Lib.Indexing;
using INPUT.Models;
using INPUT.Lib.Models;
using INPUT.Lib.Models.Framing;
using INPUT.Lib.NodeData;
using INPUT.Common;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Interfaces;
using INPUT.ViewModels.Ffplay;
using INPUT.Views;
using Microsoft.Extensions.Logging;
using INPUT.Messages;
using CommunityToolkit.Mvvm.Input;
using static System.Net.Mime.MediaTypeNames;
using static INPUT.Constants;
using INPUT.ViewModels.Nodes;

namespace INPUT.ViewModels.Tabs;

public abstract partial class PlaybackViewModelBase : ObservableRecipient, IHandleKeyPress
{
    // Flags
    public virtual bool IndexLoaded
    {
        get => _IndexLoaded;
        set
        {
            // SetProperty reports true only when the value actually changes, so assigning the same
            // value again skips the command refresh, the hook and the unhiding.
            if (SetProperty(ref _IndexLoaded, value))
            {
                this.PreviousFrameCommand.DispatchCanExecuteChanged(this.Dispatcher);
                this.NextFrameCommand.DispatchCanExecuteChanged(this.Dispatcher);
                OnIndexLoadedChanged(value);
                // GPMF items are revealed only when the index becomes loaded; a change back to
                // false leaves them visible.
                if (_IndexLoaded)
                    UpdateHiddenMetadataItems();
            }
        }
    }

    protected virtual void OnIndexLoadedChanged(bool value)
    {

    }

    private void UpdateHiddenMetadataItems()
    {
        // Only FFmpeg metadata view models carry per-stream items; any other metadata view is left
        // alone.
        if (MetadataViewModel is not FfmpegMetadataViewModel metadata)
            return;
        foreach (var node in metadata.Streams)
            foreach (var x in node.Items ?? Enumerable.Empty<FfmpegMetadataItem>())
                if (x.Type == FfmpegMetadataItemType.GPMF)
                {
                    x.IsHidden = false;
                }
    }

    public virtual TimeSpan? PlaybackDuration
    {
        get
        {
            // Any missing piece (stream index, file, metadata, stream list) or an out-of-range
            // stream index yields null.
            if (this.VideoPlayerViewModel?.GetCurrentStreamIndex() is not int streamIndex)
                return default;
            if (this.CurrentFile is not VideoFileInfo fileInfo)
                return default;
            if (fileInfo.Metadata is not FfmpegMetadata metadata)
                return default;
            if (metadata.Streams is not List<Stream> streams)
                return default;
            if (streamIndex < 0 || streams.Count <= streamIndex)
                return default;

            // In byte-seek mode with a loaded index, the duration is the indexed frame count over
            // the frame rate; for example, 3000 frames at 30 fps gives 100 seconds.
            if (metadata.SeekMode == SeekMode.Bytes)
                if (fileInfo.Index is IIndex index && index.IsLoaded)
                    return TimeSpan.FromSeconds(index.GetFrameCount(streamIndex) / FrameRate(metadata, streamIndex));            
            if (metadata.SeekMode == SeekMode.Time)
                if (this.VideoPlayerViewModel.GetDuration() is double duration)
                    return TimeSpan.FromSeconds(duration);
            // Reached when byte mode has no loaded index or time mode gets no duration from the
            // player, so the stream's reported frame count is used instead.
            return TimeSpan.FromSeconds(metadata.Streams[streamIndex].NumberOfFrames / FrameRate(metadata, streamIndex));

            // The node's input frame rate wins, then the stream's rate, then 25; for example, 250
            // frames with no rate info give 10 seconds.
            double FrameRate(FfmpegMetadata metadata, int stream)
                => CurrentFileNode?.InputFrameRate is double ifr ? ifr
                    : metadata.Streams[stream].FramesPerSecond ?? 25;
        }
    }    

    protected virtual void OnCurrentFileNodeChangingCore(BaseInputNode value, BaseInputNode currentFileNode)
    {
        
    }

    protected virtual void OnCurrentFileNodeChangedCore(BaseInputNode value, BaseInputNode currentFileNode)
    {

    }   

    public Task<bool> PlayAsync()
        => VideoPlayerViewModel.Play();

    public bool CurrentFileHasVideoStreams => CurrentMetadata?.Streams?.Any(s => s.IsVideo) is true;

    public bool CurrentFileHasAudioStreams => CurrentMetadata?.Streams?.Any(s => s.IsAudio) is true;

    private protected FfmpegMetadata CurrentMetadata
        => CurrentFile?.Metadata;

    protected bool CanStepFrame()
    {
            if (this.CurrentFileNode is not { OutputTypes: not NodeDataTypes.Data } ||
                CurrentFileHasVideoStreams is not true ||
                this.CurrentFile?.Index is not IIndex index)
            {
                return false;
            }
            // Until the index loads, the last frame is unknown, so stepping stays enabled.
            if (index.IsLoaded is not true)
                return true;
            if (CurrentFrame is not Frame frame)
                return false;

            // With a frame count of 100, indices 0 to 98 can step forward and index 99 cannot.
            return frame.Index < index.GetFrameCount(frame.StreamIndex) - 1;
    }        
}
