/*
 * A map camera view model that groups stream input nodes, keeps their combined date range, and
 * drives a shared playback view model for play, seek, stop and clip marking. Through the messenger
 * it follows player timestamp and frame changes and node metadata updates, moving its GPS position
 * and dynamic annotations to match. It in turn sends messages when it is selected, starts playing,
 * or its GPS data changes. Changes to the input node collection recompute the date range and
 * StartTime, and StartTime changes stamp a file date on undated nodes and recompute the range
 * again.
 */
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Data;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Lib.Extensions;
using INPUT.Lib.FileList;
using INPUT.Lib.Models;
using INPUT.Lib.Models.Framing;
using INPUT.ViewModels.Mapping.ProjectMap.Annotations;
using INPUT.ViewModels.Nodes;
using static INPUT.Lib.NodeData.Metadata;

namespace INPUT.ViewModels.Mapping.ProjectMap;

[DebuggerDisplay("Camera: {Name}")]
public partial class CameraViewModel : ObservableObject, IRecipient<MapPlayerTimestampChanged>, IRecipient<MapPlayerCurrentFrameChanged>, IRecipient<MetadataUpdated>
{
    public Guid Id { get; } = Guid.NewGuid();

    [ObservableProperty]
    private DateTime _StartTime = DateTime.Today;

    [ObservableProperty]
    private System.Windows.Media.Color _Color;

    [ObservableProperty]
    private DateRange? _DateRange;

    [ObservableProperty]
    private MapGps? _GpsData;

    [ObservableProperty]
    private bool _IsEditing;

    [ObservableProperty]
    private bool _IsExpanded;

    [ObservableProperty]
    private bool _IsPlaying;

    [ObservableProperty]
    private bool _IsSelected;

    [ObservableProperty]
    private string _Name;

    [ObservableProperty]
    private bool _Visible = true;

    /// <summary>
    /// Clip start and end are kept in order by SetClipIn and SetClipOut, which clear the opposite
    /// mark rather than let start pass end.
    /// </summary>
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(ClipIsSet))]
    private Frame? _ClipStartFrame;

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(ClipIsSet))]
    private Frame? _ClipEndFrame;

    public ObservableCollection<StreamInputNode> InputNodes { get; } = new();

    public ObservableCollection<Annotations.MapAnnotationViewModel> Annotations { get; } = new();

    public CameraViewModel(IMessenger messenger, IPlaybackViewModel playbackViewModel, ITimeZoneProvider timeZoneProvider)
    {
        ArgumentNullException.ThrowIfNull(messenger);
        Messenger = messenger;
        ArgumentNullException.ThrowIfNull(timeZoneProvider);
        TimeZoneProvider = timeZoneProvider;
        ArgumentNullException.ThrowIfNull(playbackViewModel);
        PlaybackViewModel = playbackViewModel;

        // Both collection handlers are attached before the messenger registration, so later node
        // or annotation changes always update derived state.
        InputNodes.CollectionChanged += InputNodesCollectionChanged;
        Annotations.CollectionChanged += Annotations_CollectionChanged;
        // Lets WPF bindings on InputNodes tolerate changes made off the UI thread, using a private
        // lock object. Annotations gets no such lock.
        BindingOperations.EnableCollectionSynchronization(InputNodes, new object());
        // RegisterAll subscribes this instance to every message type it implements IRecipient for.
        Messenger.RegisterAll(this);
    }

    public Rect? Viewport { get; set; }

    /// <summary>
    /// The camera's state as stored in a project.
    /// </summary>
    public CameraSaveData GetCameraSaveData() => new(this);

    public bool ClipIsSet => ClipStartFrame is not null && ClipEndFrame is not null;

    public string StreamNames => string.Join(", ", InputNodes.Select(x => x.Name));

    public StreamInputNode? FirstStream => InputNodes.FirstOrDefault();

    public ITimeZoneProvider TimeZoneProvider { get; }
    public IPlaybackViewModel PlaybackViewModel { get; }

    private IMessenger Messenger { get; }

    /// <summary>
    /// Each missing piece ends the update silently: no time, no stream, no GPS index on the
    /// stream's file, or no location at that time for the stream index.
    /// </summary>
    public void Receive(MapPlayerTimestampChanged message)
    {
        if (message.CurrentTime is not DateTime time)
            return;

        var streamInRangeOfTime = GetStreamInRangeOfTime(time);

        if (streamInRangeOfTime is null)
            return;

        if (streamInRangeOfTime.FileNode.GpsIndex is not { } gpsIndex)
            return;

        TimestampedGpsLocation? gpsLoc = gpsIndex.GetGpsLocationByTimestamp(time, streamInRangeOfTime.Stream.Index, TimeZoneProvider.Current);

        if (gpsLoc is null)
            return;

        // The previous scale is kept. For example, a scale of 500 stays 500 when a new fix
        // arrives, and the first fix uses 2000.
        GpsData = new(gpsLoc, GpsData?.Scale ?? 2000);
    }

    /// <summary>
    /// The time argument is not consulted. The first input node is returned, or null when the
    /// camera has none.
    /// </summary>
    private StreamInputNode? GetStreamInRangeOfTime(DateTime time)
    {
        return InputNodes.FirstOrDefault();
    }

    /// <summary>
    /// Only dynamic annotations follow the player frame, and only for frames of this camera's
    /// streams. A frame matches when any input node of this camera has its stream index.
    /// </summary>
    public void Receive(MapPlayerCurrentFrameChanged message)
    {
        foreach (var window in Annotations.OfType<DynamicAnnotation>())
        {
            // The frame and stream check is repeated for each dynamic annotation. When the message
            // has no frame, no annotation changes.
            if (message.Frame is not { } frame || !InputNodes.Any(x => x.Stream.Index == frame.StreamIndex))
                continue;

            window.CurrentFrame = message.Frame;
        }
    }

    [RelayCommand]
    private async Task ShowSettings()
    {
        var node = InputNodes.FirstOrDefault();

        if (node is null)
            return;

        await node.ShowSettingsCommand.ExecuteAsync(NodeSettingsTab.General).ConfigureAwait(false);
    }

    /// <summary>
    /// Playback is started only on the first input node. If there are no nodes or InitAsync returns
    /// false, nothing else happens. Setting IsPlaying to true sends a CameraPlayMessage through
    /// OnIsPlayingChanged.
    /// </summary>
    public async Task OnPlay(DateTime? timestamp = null)
    {
        var stream = InputNodes.FirstOrDefault();
        if (stream is null)
            return;

        var wasInited = await PlaybackViewModel.InitAsync(stream);

        if (!wasInited)
        {
            return;
        }

        if (timestamp is not null)
        {
            IsPlaying = await PlaybackViewModel.PlayFromTimestampAsync(timestamp.Value);
        }
        else
            IsPlaying = await PlaybackViewModel.PlayAsync();

        // A stored non-empty viewport is re-applied. Otherwise the player fits its content.
        if (Viewport is { } r && !r.IsEmpty)
        {
            Messenger.Send(new ApplyCameraViewportMessage(r));
        }
        else
            await PlaybackViewModel.ZoomboxFitContent();

        var file = PlaybackViewModel.CurrentFile;
        var gps = file?.GpsIndex?.GetStartLocation();

        if (gps is not null)
            Messenger.Send(new CameraGpsLocationChanged(this, gps));
    }

    /// <summary>
    /// Converts an absolute timestamp into seconds from the camera's range start. For example, a
    /// range starting at 10:00:00 and a timestamp of 10:01:30 seeks to 90. Both bounds are
    /// inclusive, and out-of-range times or a missing range do nothing.
    /// </summary>
    public Task OnSeek(DateTime timestamp)
    {
        if (DateRange is not { } dateRange)
            return Task.CompletedTask;

        if (timestamp < dateRange.Start || timestamp > dateRange.End)
            return Task.CompletedTask;

        double max = default;
        TimeSpan d = timestamp - dateRange.Start;

        max = d.TotalSeconds;

        return PlaybackViewModel.Seek(max);
    }

    [RelayCommand]
    private async Task Stop()
    {
        IsPlaying = false;
        await PlaybackViewModel.Stop();
    }

    [RelayCommand]
    private async Task SetClipIn()
    {
        // A current frame at or after the end mark clears the end, so the new start never lies
        // past the end. With no current frame, neither mark changes.
        if (PlaybackViewModel.CurrentFrame is { } curFrame && ClipEndFrame is { } end && curFrame >= end)
            ClipEndFrame = null;

        if (PlaybackViewModel.CurrentFrame is { } f)
            ClipStartFrame = f;

        await Task.Yield();
    }

    [RelayCommand]
    private async Task SetClipOut()
    {
        // This mirrors SetClipIn: a current frame at or before the start mark clears the start
        // before the end is set.
        if (PlaybackViewModel.CurrentFrame is { } curFrame && ClipStartFrame is { } start && curFrame <= start)
            ClipStartFrame = null;

        if (PlaybackViewModel.CurrentFrame is { } f)
            ClipEndFrame = f;

        await Task.Yield();
    }

    /// <summary>
    /// Adding or removing a stream changes the camera's combined date range and its stream names.
    /// </summary>
    private void InputNodesCollectionChanged(object? sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
    {
        EvaluateDateRange();
        OnPropertyChanged(nameof(StreamNames));
        OnPropertyChanged(nameof(FirstStream));
    }

    /// <summary>
    /// Takes the earliest start and latest end over all nodes whose DateRange.FromNode returns a
    /// range, skipping nodes that return none. For example, 09:00–09:30 and 09:15–10:00 give
    /// 09:00–10:00, with StartTime 09:00. If no node has a range, DateRange becomes null and
    /// StartTime resets to today.
    /// </summary>
    private void EvaluateDateRange()
    {
        // get the combined start AND end dates
        // set the start and end dates to the combined range
        DateTime? start = null;
        DateTime? end = null;

        foreach (var node in InputNodes)
        {
            var range = global::INPUT.ViewModels.Mapping.ProjectMap.DateRange.FromNode(node, TimeZoneProvider.Current);

            if (range is (var dateRangeStart, var dateRangeEnd))
            {
                if (start is null || dateRangeStart < start.Value)
                    start = dateRangeStart;

                if (end is null || dateRangeEnd > end.Value)
                    end = dateRangeEnd;
            }
        }

        if (start is not null && end is not null)
        {
            DateRange = new DateRange(start.Value, end.Value);
            // Setting StartTime can re-enter this method through OnStartTimeChanged. The second
            // pass sets the same value, which raises no further change, so the recursion stops.
            StartTime = start.Value;
            return;
        }
        else
        {
            DateRange = null;
        }

        StartTime = DateTime.Today;
    }

    /// <summary>
    /// Removal goes through the collection handler, so the date range and stream names update.
    /// </summary>
    [RelayCommand]
    private void RemoveInputNode(StreamInputNode node)
    {
        if (node is null)
            return;

        InputNodes.Remove(node);
    }


    void IRecipient<MetadataUpdated>.Receive(MetadataUpdated message)
    {
        // Only NodeAttached updates are acted on, and only when the sending metadata belongs to
        // one of this camera's nodes.
        if (message.Keys.Span.Contains(MetadataUpdated.NodeAttached))
        {
            var node = InputNodes.FirstOrDefault(x => x.NodeMetadata == message.Sender);
            if (node is not null)
            {
                var location = message.Sender.GetLocationLatLong();

                // A node without a location clears GpsData, which sends a CameraGpsLocationChanged
                // with a null location.
                GpsData =
                    location is null
                    ? null
                    : new(location, GpsData?.Scale ?? 2000);
            }
        }
    }

    private void Annotations_CollectionChanged(object? sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
    {
        // Only added dynamic annotations are handled. Removals and other annotation types pass
        // through an empty sequence.
        IEnumerable<DynamicAnnotation>? newAnnotations = e.NewItems?.OfType<DynamicAnnotation>();
        if (newAnnotations == null)
            newAnnotations = [];

        foreach (var window in newAnnotations)
        {
            var frame = PlaybackViewModel.CurrentFrame;

            // Seeds only frames from one of this camera's input node streams.
            if (frame is not null && InputNodes.Any(x => x.Stream.Index == frame.StreamIndex))
                window.OnAddedToCamera(frame);
        }
    }

    /// <summary>
    /// Nodes with no file date take the new StartTime as their date, so they can now contribute a
    /// range to the recomputation that follows.
    /// </summary>
    partial void OnStartTimeChanged(DateTime value)
    {
        foreach (var node in InputNodes.Where(x => x.NodeMetadata.GetFileDateTime(TimeZoneProvider.Current) is null))
            node.NodeMetadata.SetFileDateTime(value, TimeZoneProvider.Current);

        EvaluateDateRange();
    }

    partial void OnIsSelectedChanged(bool value)
    {
        // Deselecting ends editing. Selecting announces the camera and requests playback through
        // two messages.
        if (value == false)
        {
            IsEditing = false;
        }
        else
        {
            Messenger.Send(new CameraSelectedMessage(this));
            Messenger.Send(new CameraPlayMessage(this));
        }
    }

    partial void OnIsPlayingChanged(bool value)
    {
        // Only a change to true sends a play message. Stopping sends nothing.
        if (value != false)
        {
            Messenger.Send(new CameraPlayMessage(this));
        }
    }

    /// <summary>
    /// Every GpsData change, including clearing it, is broadcast with this camera as the source.
    /// </summary>
    partial void OnGpsDataChanged(MapGps? value)
    {
        Messenger.Send(new CameraGpsLocationChanged(this, value?.Location));
    }
}
