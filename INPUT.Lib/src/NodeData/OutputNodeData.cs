/*
 * Holds the fixed settings of an output node for concrete subclasses: video and audio transcode
 * choices, codec, compression, pixel format, frame rates, GOP interval, H.264 preset and several
 * flags, plus an output path that can be changed later. Each subclass supplies Equals(INodeData).
 * Equals(object) checks for null, identity and exact runtime type before handing off to it. The
 * protected Equals(OutputNodeData) gives subclasses a field-by-field comparison of the shared
 * settings to reuse. GetArgumentsModifiers is virtual, so subclasses can add modifiers to the
 * audio-removal one produced here.
 */
using INPUT.Lib.Arguments.Builders;
using INPUT.Lib.Arguments.Modifiers;
using INPUT.Lib.NodeData;
using System.Collections.Generic;

namespace INPUT.Lib.NodeData;

public abstract class OutputNodeData : INPUT.Lib.Arguments.NodeVisitors.IOutputNodeData, INodeData, System.IEquatable<INodeData>, IHaveArgumentsModifiers
{
    protected OutputNodeData(object source, TranscodeVideo? transcodeVideo, string outputPath, string name, OutputCodec outputCodec, int? compression, PixelFormat pixelFormat,
        string inputFrameRate, string frameRate, int? gopInterval, TranscodeAudio? transcodeAudio, bool hasVideoSettings, bool ignoreDeltaFrames, H264Preset? h264Preset,
        bool isBestPerformance, bool h264ForceEvenSize, bool setMaxMuxingQueueSize)
    {
        Source = source;
        TranscodeVideo = transcodeVideo;
        OutputPath = outputPath;
        Name = name;
        OutputCodec = outputCodec;
        Compression = compression;
        PixelFormat = pixelFormat;
        InputFrameRate = inputFrameRate;
        FrameRate = frameRate;
        GopInterval = gopInterval;
        TranscodeAudio = transcodeAudio;
        HasVideoSettings = hasVideoSettings;
        IgnoreDeltaFrames = ignoreDeltaFrames;
        H264Preset = h264Preset;
        IsBestPerformance = isBestPerformance;
        H264ForceEvenSize = h264ForceEvenSize;
        SetMaxMuxingQueueSize = setMaxMuxingQueueSize;
    }

    /// <summary>
    /// Each subclass decides equality here; Equals(object) below routes into it only after
    /// confirming both objects have the same runtime type.
    /// </summary>
    public abstract bool Equals(INodeData other);

    public object Source { get; }

    public TranscodeVideo? TranscodeVideo { get; }

    public bool SetMaxMuxingQueueSize { get; }

    public bool H264ForceEvenSize { get; }

    /// <summary>
    /// The only property with a setter, so the output path can be reassigned after construction
    /// while every other setting stays fixed.
    /// </summary>
    public string OutputPath { get; set; }

    public virtual string Name { get; }

    public OutputCodec OutputCodec { get; }

    public int? Compression { get; }

    public PixelFormat PixelFormat { get; }

    public string InputFrameRate { get; }

    public string FrameRate { get; }

    public int? GopInterval { get; }

    public TranscodeAudio? TranscodeAudio { get; }

    public bool HasVideoSettings { get; }

    public bool IgnoreDeltaFrames { get; }

    public H264Preset? H264Preset { get; }

    public bool IsBestPerformance { get; }

    public virtual IEnumerable<INPUT.Lib.Arguments.Builders.IArgumentsModifier> GetArgumentsModifiers()
    {
        // A null TranscodeAudio is read as the enum's default value by GetValueOrDefault, so only
        // an explicit RemoveAudio, or a default that equals it, yields the modifier.
        if (this.TranscodeAudio.GetValueOrDefault() == INPUT.Lib.NodeData.TranscodeAudio.RemoveAudio)
            yield return new RemoveAudioOutputFromFilterGraphModifier();
    }

    /// <summary>
    /// Compares the shared output settings for subclasses; each nested block tests a group of
    /// fields, and any mismatch falls through to return false.
    /// </summary>
    protected bool Equals(OutputNodeData other)
    {
        if (object.Equals(Source, other.Source))
        {
            TranscodeVideo? a = this.TranscodeVideo;
            TranscodeVideo? b = other.TranscodeVideo;
            // Nullable pairs match when both hold the same value or both are null: the
            // non-short-circuit & joins the value test with the HasValue test, so null and a real
            // default value are told apart. Strings compare ordinally, so case matters.
            if (a.GetValueOrDefault() == b.GetValueOrDefault() & a.HasValue == b.HasValue && this.H264ForceEvenSize == other.H264ForceEvenSize && System.String.Equals(this.OutputPath, other.OutputPath, System.StringComparison.Ordinal) && System.String.Equals(this.Name, other.Name, System.StringComparison.Ordinal) && this.OutputCodec == other.OutputCodec)
            {
                int? c = this.Compression;
                int? d = other.Compression;
                // Worked case for Compression: null against 0 gives GetValueOrDefault 0 on both
                // sides, but HasValue is false against true, so the pair is unequal.
                if (c.GetValueOrDefault() == d.GetValueOrDefault() & c.HasValue == d.HasValue && this.PixelFormat == other.PixelFormat && System.String.Equals(this.InputFrameRate, other.InputFrameRate, System.StringComparison.Ordinal) && System.String.Equals(this.FrameRate, other.FrameRate, System.StringComparison.Ordinal))
                {
                    // c and d are reused for GopInterval with their roles swapped; only equality
                    // is tested, so the swap does not change the result.
                    d = this.GopInterval;
                    c = other.GopInterval;
                    if (d.GetValueOrDefault() == c.GetValueOrDefault() & d.HasValue == c.HasValue)
                    {
                        TranscodeAudio? e = this.TranscodeAudio;
                        TranscodeAudio? f = other.TranscodeAudio;
                        if (e.GetValueOrDefault() == f.GetValueOrDefault() & e.HasValue == f.HasValue && this.HasVideoSettings == other.HasVideoSettings && this.IgnoreDeltaFrames == other.IgnoreDeltaFrames)
                        {
                            H264Preset? g = this.H264Preset;
                            H264Preset? h = other.H264Preset;
                            if (g.GetValueOrDefault() == h.GetValueOrDefault() & g.HasValue == h.HasValue)
                                return this.IsBestPerformance == other.IsBestPerformance;
                        }
                    }
                }
            }
        }

        return false;
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
            return false;
        // This is a reference comparison, because == is applied between an OutputNodeData and an
        // object.
        if (this == obj)
            return true;
        // The exact runtime type must match, so an instance of one subclass never equals an
        // instance of another.
        if (obj.GetType() != this.GetType())
            return false;
        // Dispatches to the subclass's Equals(INodeData).
        return this.Equals((INodeData)obj);
    }

    public override int GetHashCode()
    {
        // Folds in each field's hash in turn: multiply the running value by 397, then XOR the next
        // hash. Null references contribute 0, empty nullables hash to 0, and enums contribute
        // their integer value. OutputPath is left out, so objects equal under
        // Equals(OutputNodeData) still get equal hashes.
        return ((((((((((((((this.Source != null ? this.Source.GetHashCode() : 0) * 397
            ^ this.TranscodeVideo.GetHashCode()) * 397
            ^ this.H264ForceEvenSize.GetHashCode()) * 397
            ^ (this.Name != null ? System.StringComparer.Ordinal.GetHashCode(this.Name) : 0)) * 397
            ^ (int)this.OutputCodec) * 397
            ^ this.Compression.GetHashCode()) * 397
            ^ (int)this.PixelFormat) * 397
            ^ (this.InputFrameRate != null ? System.StringComparer.Ordinal.GetHashCode(this.InputFrameRate) : 0)) * 397
            ^ (this.FrameRate != null ? System.StringComparer.Ordinal.GetHashCode(this.FrameRate) : 0)) * 397
            ^ this.GopInterval.GetHashCode()) * 397
            ^ this.TranscodeAudio.GetHashCode()) * 397
            ^ this.HasVideoSettings.GetHashCode()) * 397
            ^ this.IgnoreDeltaFrames.GetHashCode()) * 397
            ^ this.H264Preset.GetHashCode()) * 397
            ^ this.IsBestPerformance.GetHashCode();
    }
}
