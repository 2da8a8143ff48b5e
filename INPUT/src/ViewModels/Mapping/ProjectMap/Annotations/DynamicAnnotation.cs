/*
 * Gives a map annotation a rectangle (left, top, width and height) that can change over time.
 * While there are no keyframes, or no current frame is set, the rectangle is read from and written
 * to a single default keyframe. Once keyframes exist, each value is read at the current frame by
 * linear interpolation between the keyframes around it. A write goes to the keyframe at the
 * current frame, and one is created if it does not exist. Turning recording on seeds the first
 * keyframe from the default. Turning it off with only one keyframe folds that keyframe back into
 * the default.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using CommunityToolkit.Mvvm.ComponentModel;
using INPUT.Lib.Models.Framing;
using INPUT.Lib.Utilities;
using OpenCvSharp;

namespace INPUT.ViewModels.Mapping.ProjectMap.Annotations;

public abstract partial class DynamicAnnotation : MapAnnotationViewModel
{
    [ObservableProperty][NotifyPropertyChangedFor(nameof(OutOfBounds))]
    private Frame _CurrentFrame;

    [ObservableProperty][NotifyPropertyChangedFor(nameof(OutOfBounds))]
    private bool _IsRecording;

    /// <summary>
    /// Keyframes are looked up and ordered through the index registered in the constructor, which
    /// is keyed by frame index.
    /// </summary>
    protected IndexedList<AnnotationKeyFrame> KeyFrames { get; } = new();
    /// <summary>
    /// Holds the rectangle used whenever the annotation is not animated or has no current frame.
    /// </summary>
    protected AnnotationKeyFrame DefaultKeyFrame { get; } = new(Frame.Empty);

    private readonly string _FrameIndexKey;

    protected DynamicAnnotation()
    {
        // The returned key is kept because every lookup and ordering on the keyframes must name
        // it.
        _FrameIndexKey = KeyFrames.AddUniqueIndex(x => x.Frame.Index);
    }

    /// <summary>
    /// Returns a copy, so callers cannot change the keyframe list.
    /// </summary>
    /// <summary>
    /// Picks the nearest keyframe at or below the frame index; null when both neighbours lie
    /// after it.
    /// </summary>
    private static AnnotationKeyFrame Floor(int index, AnnotationKeyFrame previous, AnnotationKeyFrame next)
        => next.Frame.Index <= index ? next : previous.Frame.Index <= index ? previous : null!;

    public IReadOnlyList<AnnotationKeyFrame> GetCurrentKeyFrames() => [.. KeyFrames];

    public void SetKeyFrames(IEnumerable<AnnotationKeyFrame> frames)
    {
        KeyFrames.Clear();
        KeyFrames.AddRange(frames);

        OnPropertyChanged(nameof(IsAnimated));
        OnPropertyChanged(nameof(StartFrame));
        OnPropertyChanged(nameof(EndFrame));
    }

    public bool IsAnimated => KeyFrames.Count > 0;

    public Frame StartFrame => KeyFrames.OrderBy(_FrameIndexKey).FirstOrDefault()?.Frame;

    /// <summary>
    /// A single keyframe yields a StartFrame but no EndFrame, so a range needs at least two
    /// keyframes.
    /// </summary>
    public Frame EndFrame => KeyFrames.Count <= 1 ? null : KeyFrames.OrderByDescending(_FrameIndexKey).First().Frame;

    /// <summary>
    /// With keyframes at 10 and 50 while recording, index 5 or 60 is out of bounds and 30 is not.
    /// It is always false when not recording or with fewer than two keyframes.
    /// </summary>
    public bool OutOfBounds
    {
        get
        {
            if (!IsRecording || CurrentFrame is null) { return false; }

            var index = CurrentFrame.Index;

            if (KeyFrames.Count <= 1) { return false; }

            var startIndex = KeyFrames.OrderBy(_FrameIndexKey).First().Frame.Index;
            if (index < startIndex) { return true; }

            var endIndex = KeyFrames.OrderByDescending(_FrameIndexKey).First().Frame.Index;

            return index > endIndex;
        }
    }

    public void OnAddedToCamera(Frame currentFrame)
    {
        CurrentFrame = currentFrame;
    }

    /// <summary>
    /// This is a no-op hook that subclasses override to draw onto the given image.
    /// </summary>
    public virtual void Render(Mat sourceMat) { }

    public override double Left
    {
        get => Get(f => f.X);
        set => Set(f => f.X, value, (fr, newValue) => fr.X = newValue);
    }

    public override double Top
    {
        get => Get(f => f.Y);
        set => Set(f => f.Y, value, (fr, newValue) => fr.Y = newValue);
    }

    public double Width
    {
        get => Get(f => f.Width);
        set => Set(f => f.Width, value, (fr, newValue) => fr.Width = newValue);
    }

    public double Height
    {
        get => Get(f => f.Height);
        set => Set(f => f.Height, value, (fr, newValue) => fr.Height = newValue);
    }

    /// <summary>
    /// The value is chosen in this order: the default keyframe, then an exact keyframe at the
    /// current index, then the nearest keyframe at or below it, which is interpolated towards the
    /// following one when that exists.
    /// </summary>
    private double Get(System.Func<AnnotationKeyFrame, double> selector)
    {
        if (!IsAnimated) { return selector(DefaultKeyFrame); }

        var frame = CurrentFrame;
        if (frame is null) { return selector(DefaultKeyFrame); }

        var index = frame.Index;

        var exact = KeyFrames.ValueAt(index, _FrameIndexKey);
        if (exact != null) { return selector(exact); }

        // Floor makes this return the nearest keyframe not after the index, or null when the frame
        // comes before every keyframe. In that case the default keyframe is used.
        var before = KeyFrames.GetNearest(index, _FrameIndexKey, Floor);

        if (before is null) { return selector(DefaultKeyFrame); }

        if (before.Frame.Index >= index)
        {
            return selector(before);
        }

        // The keyframe right after before in frame-index order is the upper end of the
        // interpolation. If there is none, the value stays fixed past the last keyframe.
        var after = KeyFrames.OrderBy(_FrameIndexKey, before).Skip(1).FirstOrDefault();

        if (after is null) { return selector(before); }

        // With before at frame 10 (X=100), after at frame 20 (X=200) and index 14, t is 0.4 and X
        // becomes 140.
        var t = (double)(index - before.Frame.Index) / (after.Frame.Index - before.Frame.Index);

        return Interpolate(selector(before), selector(after), t);
    }

    private void Set(
        System.Func<AnnotationKeyFrame, double> selector,
        double value,
        System.Action<AnnotationKeyFrame, double> apply,
        [CallerMemberName] string propertyName = null)
    {
        // Changes of less than half a unit are ignored, so setting 100.3 over a stored 100 does
        // nothing.
        static bool WithinTolerance(double a, double b) => System.Math.Abs(a - b) < 0.5;

        if (!IsAnimated || CurrentFrame is null)
        {
            // Skip no-op writes: a redundant set must not raise a property change.
            if (WithinTolerance(selector(DefaultKeyFrame), value)) { return; }

            apply(DefaultKeyFrame, value);
            OnPropertyChanged(propertyName);

            return;
        }

        var frame = CurrentFrame;

        var index = frame.Index;

        var existing = KeyFrames.ValueAt(index, _FrameIndexKey);
        if (existing != null)
        {
            if (WithinTolerance(selector(existing), value)) { return; }

            apply(existing, value);
            OnPropertyChanged(propertyName);
        }
        else
        {
            // The new keyframe is seeded with the currently displayed, possibly interpolated,
            // values. This keeps the other three properties unchanged when only one is set.
            var newFrame = new AnnotationKeyFrame(frame)
            {
                X = Left,
                Y = Top,
                Width = Width,
                Height = Height,
            };

            apply(newFrame, value);

            KeyFrames.Add(newFrame);
            OnPropertyChanged(nameof(IsAnimated));
            OnPropertyChanged(nameof(EndFrame));
            OnPropertyChanged(propertyName);
        }
    }

    partial void OnCurrentFrameChanged(Frame value)
    {
        if (IsAnimated)
        {
            OnPropertyChanged(nameof(Left));
            OnPropertyChanged(nameof(Top));
            OnPropertyChanged(nameof(Width));
            OnPropertyChanged(nameof(Height));
        }
    }

    partial void OnIsRecordingChanged(bool value)
    {
        var frame = CurrentFrame;

        if (value && frame is not null)
        {
            if (!KeyFrames.Any())
            {
                KeyFrames.Add(new AnnotationKeyFrame(frame)
                {
                    X = DefaultKeyFrame.X,
                    Y = DefaultKeyFrame.Y,
                    Width = DefaultKeyFrame.Width,
                    Height = DefaultKeyFrame.Height,
                });
            }
        }

        // Left, Top, Width and Height are read before Clear, while they still come from the only
        // keyframe. Clearing first would make them read the old default values.
        if (!value && KeyFrames.Count == 1)
        {
            DefaultKeyFrame.X = Left;
            DefaultKeyFrame.Y = Top;
            DefaultKeyFrame.Width = Width;
            DefaultKeyFrame.Height = Height;
            KeyFrames.Clear();
        }

        OnPropertyChanged(nameof(IsAnimated));
        OnPropertyChanged(nameof(StartFrame));
        OnPropertyChanged(nameof(EndFrame));
        OnPropertyChanged(nameof(Left));
        OnPropertyChanged(nameof(Top));
        OnPropertyChanged(nameof(Width));
        OnPropertyChanged(nameof(Height));
    }

    /// <summary>
    /// A t of 0 gives a and a t of 1 gives b. A t between them moves proportionally from a towards
    /// b.
    /// </summary>
    private static double Interpolate(double a, double b, double t)
    {
        return a + (b - a) * t;
    }
}
