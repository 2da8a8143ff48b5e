/*
 * Holds the per-frame light states of a lightboard, keyed by frame index and created on demand,
 * and exposes the lights of the selected frame as one bindable list. Setting Frame, loading
 * frames, replacing the Lightboard or a grid LightsChanged event each rebuild Lights. The rebuilt
 * list holds the current frame's reference and revolution lights plus the four interval lights,
 * which are the same instances for every frame.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using INPUT.Collections;
using INPUT.Lib.Extensions;
using INPUT.Lib.Models.Framing;
using INPUT.Lightboard;
using System.Collections;
using System.Collections.Concurrent;
using System.Windows.Data;

namespace INPUT.ViewModels.VfrLightboard;

public class VfrFrameCollection : ObservableObject, IEnumerable<VfrFrame>
{
    private readonly object _CollectionLock = new();
    private readonly ConcurrentCollection<VfrLight> _Lights = [];
    private Frame? _Frame = null;
    private readonly LightboardGrid _Grid = new();
    private readonly ConcurrentDictionary<int, VfrFrame> _Frames = [];

    public LightboardVersion BoardVersion { get; set; }

    public VfrFrameCollection(LightboardVersion boardVersion)
    {
        IntervalLights = [.. Enumerable.Range(1, 4).Select(i => new VfrLight { Kind = LightKind.Interval, Index = i })];
        BoardVersion = boardVersion;

        // Lights is rebuilt under _CollectionLock in ResetLights; registering the same lock lets
        // WPF bindings read the collection while it is being replaced from another thread.
        BindingOperations.EnableCollectionSynchronization(Lights, _CollectionLock);
        _Grid.LightsChanged += (_, _) =>
        {
            ResetLights();
        };
    }

    public LightboardGrid Lightboard
    {
        get => _Grid;
        set
        {
            // _Grid is readonly, so the value is loaded into the existing grid, which keeps the
            // LightsChanged handler attached in the constructor.
            _Grid.LoadFrom(value);
            ResetLights();
        }
    }

    public IReadOnlyList<VfrLight> IntervalLights { get; }

    public VfrFrame this[int index]
    {
        get
        {
            // Reading a frame creates it, plus any missing frames between the highest existing
            // index and it, so indices stay contiguous upward: with frames 0 to 3, index 6 adds 4
            // and 5, then 6. A lower or existing index only gets or adds that one frame.
            var lastFrame = _Frames.Values.OrderBy(x => x.Index).LastOrDefault();

            int last = index;
            if (lastFrame is not null && lastFrame.Index < index)
            {
                last = lastFrame.Index + 1;
            }

            while (last < index)
            {
                _Frames.GetOrAdd(last, NewFrame);
                last++;
            }

            return _Frames.GetOrAdd(index, NewFrame);
        }
    }

    // A new frame holds every light of a full board, none of them set yet: reference lights 1 to
    // 54 and revolution lights 1 to 9.
    private static VfrFrame NewFrame(int index) => new()
    {
        Index = index,
        Lights = [.. Enumerable.Range(1, VfrLightboardViewModel.NumberOfReferenceLights).Select(i => new VfrLight { Kind = LightKind.Reference, Index = i })],
        RevLights = [.. Enumerable.Range(1, 9).Select(i => new VfrLight { Kind = LightKind.Revolution, Index = i })]
    };

    public VfrFrame? Current
    {
        get
        {
            if (Frame is not { } frame)
            {
                return null;
            }

            // Goes through the indexer, so reading Current creates the selected frame, and any gap
            // frames, if they do not exist yet.
            return this[frame.Index];
        }
    }

    public IEnumerable<VfrFrame> InvalidFrames
    {
        get
        {
            var frames = _Frames.Values.OrderBy(x => x.Index).ToList();

            var firstFound = frames.IndexOf(y => y.AnyLightsOn());
            if (firstFound == -1)
            {
                return [];
            }

            var lastFound = frames.LastIndexOf(y => y.AnyLightsOn());
            // Spans from the first lit frame up to, but not including, the last lit one: lit
            // frames at list positions 2 and 5 give positions 2, 3 and 4, minus the current frame
            // and any that pass IsValid.
            return frames
                .Skip(firstFound)
                .Take(lastFound - firstFound)
                .Where(z => !z.IsValid() && z != Current);
        }
    }

    public Frame? Frame
    {
        get => _Frame;
        set
        {
            if (_Frame == value) return;

            _Frame = value;
            ResetLights();

            // Current is derived from Frame, so its change is raised here as well.
            OnPropertyChanged(nameof(Current));
            OnPropertyChanged("IsChanged");
        }
    }

    public IEnumerable<VfrFrame> MarkedFrames
    {
        // Interval lights are not checked, since the same instances are shared by every frame.
        get => _Frames.Where(x => x.Value.Lights.Any(y => y.IsOn) || x.Value.RevLights.Any(y => y.IsOn)).Select(x => x.Value);
    }

    public int MarkedFramesCount => MarkedFrames.Count();

    public ConcurrentCollection<VfrLight> Lights => _Lights;

    public RollingShutterBehavior RollingShutterBehavior { get; set; }

    private void ResetLights()
    {
        lock (_CollectionLock)
        {
            // With no Frame selected the list is emptied; otherwise the interval lights follow the
            // frame's own lights.
            _Lights.ReplaceAll(Current is null
                ? []
                : [.. Current.Lights, .. Current.RevLights, .. IntervalLights]);

            OnPropertyChanged(nameof(Lights));
        }
    }

    public void LoadFrames(List<VfrFrame> frames)
    {
        // Null or empty input leaves the existing frames untouched. A duplicate index throws after
        // the old frames were cleared, leaving only the frames added before it.
        if (frames is null || !frames.Any()) return;

        _Frames.Clear();
        foreach (var frame in frames)
        {
            if (!_Frames.TryAdd(frame.Index, frame))
            {
                throw new ArgumentException($"Duplicate frame index {frame.Index}");
            }
        }

        ResetLights();
    }

    public IEnumerator<VfrFrame> GetEnumerator() => _Frames.Values.GetEnumerator();
    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
}
