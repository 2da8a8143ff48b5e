/*
 * Project map video player that loads an input node's video, then turns playback positions into
 * absolute timestamps by adding the seconds offset to the file's start date. Each position change
 * or frame step sends a MapPlayerTimestampChanged message through the messenger. Position changes
 * also look up the matching frame through the snap resolver and send it as
 * MapPlayerCurrentFrameChanged. The same timestamp-to-frame lookup lets callers start playback at
 * a given date and time. InitAsync must succeed before the other members have a file and node to
 * work with.
 */
using Norderio.Investigate.Player.Common;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Interfaces;
using INPUT.Lib.Extensions;
using INPUT.Lib.FileList;
using INPUT.Lib.Indexing;
using INPUT.Lib.Models;
using INPUT.Lib.Models.Framing;
using INPUT.Messages;
using INPUT.Properties;
using INPUT.Services;
using INPUT.ViewModels.Ffplay;
using INPUT.ViewModels.Interrogate;
using INPUT.ViewModels.Nodes;
using INPUT.ViewModels.Nodes.MetadataProviders;
using INPUT.ViewModels.Tabs;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;

namespace INPUT.ViewModels.Mapping.ProjectMap;

public class ProjectMapPlaybackViewModel : PlaybackViewModelBase, IPlaybackViewModel
{
    /// <summary>
    /// The Current value is read on every conversion, so a time zone change applies to the next
    /// timestamp sent.
    /// </summary>
    private ITimeZoneProvider TimeZoneProvider { get; }

    public ProjectMapPlaybackViewModel(
        IMessenger messenger,
        IBitmapService bitmapService,
        VideoPlayerViewModel videoPlayerViewModel,
        ISnapToResolver snapToResolver,
        IFrameStepper frameStepper,
        IDispatcher dispatcher,
        ILogger<ProjectMapPlaybackViewModel> logger,
        IFileList fileList,
        IIndexService indexService,
        IFileLoader fileLoader,
        ILocalizer localizer,
        IDialogService dialogService,
        IMetadataLoader metadataLoader,
        IIndexMemoryManager indexMemoryManager,
        ITimeZoneProvider timeZoneProvider,
        IOptionsMonitor<GeneralAppSettings> appSettings,
        Common.Telemetry.ITelemetry telemetry)
        : base(messenger, bitmapService, videoPlayerViewModel, snapToResolver, frameStepper, dispatcher, logger,
            fileList, indexService, fileLoader, localizer, dialogService, metadataLoader, indexMemoryManager, appSettings, telemetry)
    {
        TimeZoneProvider = timeZoneProvider ?? throw new ArgumentNullException(nameof(timeZoneProvider));

        // Hook into video position changed events
        VideoPlayerViewModel.PositionChanged += OnPositionChanged;
    }

    /// <summary>
    /// Handle video playback position changes to update frame state
    /// </summary>
    private void OnPositionChanged(object? sender, PositionChangedEventArgs e)
    {
        // With no current node or no metadata the file date is null, and no message is sent for
        // this position.
        var fileDate = CurrentFileNode?.NodeMetadata?.GetFileDateTime(TimeZoneProvider.Current);
        if (fileDate != null && CurrentFile != null)
        {
            // A null position counts as zero seconds, so the timestamp falls back to the file's
            // start. For example, a start of 10:00:00 and a position of 12.5 gives 10:00:12.5.
            var pos = PlayerExtensions.GetPosition(e, CurrentFile);
            var timestamp = fileDate.Value + TimeSpan.FromSeconds(pos ?? 0);

            Messenger.Send(new MapPlayerTimestampChanged(timestamp));

            // The task is discarded, so the handler returns before the frame lookup ends, and the
            // frame message always follows the timestamp message.
            _ = NotifyFrameChanged(timestamp);
        }
    }

    /// <summary>
    /// Override to handle frame changes from frame stepping
    /// </summary>
    protected override void OnCurrentFrameChanged(Frame? value)
    {
        // The base handling runs first, and the timestamp is only sent after it.
        base.OnCurrentFrameChanged(value);
        var fileDate = CurrentFileNode?.NodeMetadata?.GetFileDateTime(TimeZoneProvider.Current);
        if (fileDate != null && value != null)
        {
            var pos = value.AdjustedTimePosition;
            // Frames with no adjusted time position send no timestamp.
            if (pos is null)
            {
                return;
            }

            var timestamp = fileDate.Value + TimeSpan.FromSeconds(pos.Value);

            Messenger.Send(new MapPlayerTimestampChanged(timestamp));
        }
    }

    /// <summary>
    /// Notify that frame has changed for external sync
    /// </summary>
    private async Task NotifyFrameChanged(DateTime dateTime)
    {
        // Because of ConfigureAwait(false), the Send below may run off the caller's thread.
        var frame = await GetFrameAtTimestampAsync(dateTime).ConfigureAwait(false);

        // The frame can be null when the resolver finds no match, and the message is still sent.
        Messenger.Send(new MapPlayerCurrentFrameChanged(frame));
    }

    /// <summary>
    /// Initialize control
    /// </summary>
    public async Task<bool> InitAsync(BaseInputNode node)
    {
        // If the node's file fails to load, the player is left untouched.
        var success = await LoadNodeFile(node);
        if (!success)
        {
            return false;
        }

        // A stream node takes its FileInfo from its parent file node but uses its own frame rate.
        var streamNode = node as StreamInputNode;
        var f = node as FileInputNode;

        (VideoFileInfo? fileInfo, double? frameRate) = streamNode switch
        {
            not null => (streamNode.FileNode.FileInfo, streamNode.InputFrameRate),
            _ => f switch
            {
                not null => (f.FileInfo, f.InputFrameRate),
                _ => (null, null)
            }
        };

        // Node types other than stream and file nodes give null file info, so initialization
        // returns false.
        success = fileInfo is not null;
        if (success)
        {
            success = await VideoPlayerViewModel
                .InitAsync(fileInfo, null, frameRate, CancellationToken.None);
        }
        
        if (!success)
        {
            return false;
        }

        // The player is set up only after the video player has initialized successfully.
        await InitializePlayer(node, fileInfo);

        return true;
    }

    /// <summary>
    /// Play video from a specific timestamp
    /// </summary>
    public async Task<bool> PlayFromTimestampAsync(DateTime timestamp)
    {
        var frame = await GetFrameAtTimestampAsync(timestamp).ConfigureAwait(false);
        // When no frame matches, playback still starts through PlayAsync instead of seeking.
        if (frame != null)
        {
            return await VideoPlayerViewModel.PlayFromFrameAsync(frame).ConfigureAwait(false);
        }

        return await PlayAsync().ConfigureAwait(false);
    }

    /// <summary>
    /// Get the nearest frame at or before the specified timestamp using the snap resolver
    /// </summary>
    private async Task<Frame?> GetFrameAtTimestampAsync(DateTime timestamp)
    {
        // The timestamp uses the round-trip "o" format. The stream index is the video stream's,
        // else the audio stream's, else null.
        var message = new SnapToMessage(
            timestamp.ToString("o"),
            SnapToMessageType.DateTime,
            false,
            VideoPlayerViewModel.VideoStream?.Index ?? VideoPlayerViewModel.AudioStream?.Index);

        var findFrameReq = new FindFrameRequest(
            CurrentFile,
            message)
        {
            InputNode = CurrentFileNode,
            CurrentFrame = CurrentFrame
        };

        // The lookup runs with CancellationToken.None, so callers cannot cancel it.
        return await SnapToResolver.FindFrameAsync(findFrameReq, CancellationToken.None).ConfigureAwait(false);
    }

    /// <summary>
    /// Seek to a specific position in the video
    /// </summary>
    public Task Seek(double position) => OnPositionSelected(position);

    /// <summary>
    /// Fits the player's zoom to the whole video.
    /// </summary>
    public Task ZoomboxFitContent() => VideoPlayerViewModel.FitContentCommand.ExecuteAsync(null);

    /// <summary>
    /// Stop playback
    /// </summary>
    public Task Stop() => ClearPlayerAsync();
}
