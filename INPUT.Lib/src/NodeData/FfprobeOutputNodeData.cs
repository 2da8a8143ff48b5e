
/*
 * Carries the full set of output settings to OutputNodeData unchanged and adds no state of its
 * own. Its equality adds only an exact runtime type check on top of the base comparison, so it
 * will not match a sibling output type that has identical settings.
 */
namespace INPUT.Lib.NodeData;

public class FfprobeOutputNodeData(object source,
                                   TranscodeVideo? transcodeVideo,
                                   string outputPath,
                                   string name,
                                   OutputCodec outputCodec,
                                   int? compression,
                                   PixelFormat pixelFormat,
                                   string? inputFrameRate,
                                   string? frameRate,
                                   int? gopInterval,
                                   TranscodeAudio? transcodeAudio,
                                   bool hasVideoSettings,
                                   bool ignoreDeltaFrames,
                                   H264Preset? h264Preset,
                                   bool isBestPerformance,
                                   bool h264ForceEvenSize,
                                   bool setMaxMuxingQueueSize) : OutputNodeData(source, transcodeVideo, outputPath, name, outputCodec, compression, pixelFormat, inputFrameRate, frameRate, gopInterval, transcodeAudio, hasVideoSettings, ignoreDeltaFrames, h264Preset, isBestPerformance, h264ForceEvenSize, setMaxMuxingQueueSize)
{
    /// <summary>
    /// There are no extra fields to compare, so the result rests entirely on the base comparison.
    /// </summary>
    protected bool Equals(FfprobeOutputNodeData other)
    {
        return base.Equals(other);
    }

    public override bool Equals(INodeData? other)
    {
        if (other is null)
        {
            return false;
        }

        if (ReferenceEquals(this, other))
        {
            return true;
        }

        // The check is an exact type match rather than "is", so a derived or sibling output node
        // (FrameMd5OutputNodeData, for example) with the same settings compares unequal.
        if (other.GetType() != GetType())
        {
            return false;
        }

        return Equals((FfprobeOutputNodeData)other);
    }
}
