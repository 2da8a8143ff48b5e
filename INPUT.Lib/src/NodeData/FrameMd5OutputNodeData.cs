
/*
 * Carries the full set of output settings to OutputNodeData unchanged and adds no state of its
 * own. Its equality only adds an exact runtime type check before the base comparison.
 */
namespace INPUT.Lib.NodeData;

public class FrameMd5OutputNodeData(object source,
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
                                    bool setMaxMuxingQueueSize) : OutputNodeData(source, transcodeVideo, outputPath, name, outputCodec, compression, pixelFormat,
                                                                                 inputFrameRate, frameRate, gopInterval, transcodeAudio, hasVideoSettings, ignoreDeltaFrames, h264Preset, isBestPerformance, h264ForceEvenSize,
                                                                                 setMaxMuxingQueueSize)
{
    /// <summary>
    /// This overload is public and accepts null, but it does no null or type check of its own and
    /// passes the argument straight to the base comparison.
    /// </summary>
    public bool Equals(FrameMd5OutputNodeData? other)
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

        // An exact type match is required, so a different output node type with identical settings
        // compares unequal.
        if (other.GetType() != GetType())
        {
            return false;
        }

        // The cast cannot fail, because the runtime type was just checked.
        return Equals((FrameMd5OutputNodeData)other);
    }
}
