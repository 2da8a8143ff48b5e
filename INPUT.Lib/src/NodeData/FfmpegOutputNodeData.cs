/*
 * Describes an ffmpeg file output: it extends the shared output settings with copy, file-list and
 * fast-start flags, and yields the argument modifiers the output needs. Modifiers come from the
 * base class first, then an input frame rate modifier, then codec-specific modifiers that shape
 * image or audio-only outputs. Equality adds only CopyToFilePath to the base comparison.
 */
using INPUT.Lib.Arguments.Builders;
using INPUT.Lib.Arguments.Modifiers;

namespace INPUT.Lib.NodeData;

public class FfmpegOutputNodeData : OutputNodeData, ICanRedirectOutput, ICanSendOutputToFileList
{
    public FfmpegOutputNodeData(object source, TranscodeVideo? transcodeVideo, string outputPath, string name, OutputCodec outputCodec, int? compression, PixelFormat pixelFormat,
        string inputFrameRate, string frameRate, int? gopInterval, TranscodeAudio? transcodeAudio, bool hasVideoSettings, bool ignoreDeltaFrames, H264Preset? h264Preset,
        bool isBestPerformance, bool copyToFilePath, bool h264ForceEvenSize, bool sendOutputToFileList, bool setMaxMuxingQueueSize, bool movFastStart)
        : base(source, transcodeVideo, outputPath, name, outputCodec, compression, pixelFormat, inputFrameRate, frameRate, gopInterval, transcodeAudio, hasVideoSettings,
            ignoreDeltaFrames, h264Preset, isBestPerformance, h264ForceEvenSize, setMaxMuxingQueueSize)
    {
        // These three flags stay on this class instead of being passed to the base constructor.
        CopyToFilePath = copyToFilePath;
        SendOutputToFileListPane = sendOutputToFileList;
        MovFastStart = movFastStart;
    }

    public bool CopyToFilePath { get; }

    /// <summary>
    /// Lazy iterator: modifiers are produced only as the caller enumerates, in this order.
    /// </summary>
    public override IEnumerable<IArgumentsModifier> GetArgumentsModifiers()
    {
        foreach (var modifier in base.GetArgumentsModifiers())
        {
            yield return modifier;
        }

        // Always emitted, even when the rate is missing or unparsable, in which case it receives
        // null.
        yield return new SetInputFrameRateModifier(ParseFrameRate(InputFrameRate));

        if (OutputCodec is OutputCodec.Jpeg or OutputCodec.Png or OutputCodec.Gif or OutputCodec.Bmp)
        {
            yield return new AppendImageOutputNameModifier();
            yield return new RemoveAudioOutputFromFilterGraphModifier();
        }
        else if (OutputCodec == OutputCodec.Wav)
        {
            yield return new RemoveVideoOutputFromFilterGraphModifier();
        }
    }

    /// <summary>
    /// Reads the flag from the producing object, not this node's own SendOutputToFileListPane.
    /// </summary>
    public bool RedirectOutput() => Source is ICanSendOutputToFileList model && model.SendOutputToFileListPane;

    protected bool Equals(FfmpegOutputNodeData other) {
        return base.Equals(other) && CopyToFilePath == other.CopyToFilePath;
    }

    public override bool Equals(INodeData other) {
        return other is not null &&
               (ReferenceEquals(this, other) ||
                other.GetType() == GetType() &&
                Equals((FfmpegOutputNodeData)other));
    }

    public override int GetHashCode()
    {
        unchecked
        {
            return (base.GetHashCode() * 397) ^ CopyToFilePath.GetHashCode();
        }
    }

    public bool SendOutputToFileListPane { get; set; }

    public bool MovFastStart { get; set; }

    /// <summary>
    /// Parses with the current culture: "25" gives 25, while null, blank or "abc" give null.
    /// </summary>
    internal static double? ParseFrameRate(string rate) =>
        string.IsNullOrWhiteSpace(rate) || !double.TryParse(rate, out var convertedRate) ? null : convertedRate;
}
