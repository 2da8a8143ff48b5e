/*
 * Output node data for a narrative report. It forwards every setting to StandardOutputNodeData
 * with the final base argument fixed to false, and it supplies its own arguments modifier.
 */
using INPUT.Lib.Arguments.Builders;
using INPUT.Lib.Arguments.Modifiers;
using System.Collections.Generic;
using IArgumentsModifier = INPUT.Lib.Arguments.Builders.IArgumentsModifier;

namespace INPUT.Lib.NodeData;

public class NarrativeReportOutputNodeData(
    object source,
    TranscodeVideo? transcodeVideo,
    string outputPath,
    string name,
    OutputCodec outputCodec,
    int? compression,
    PixelFormat pixelFormat,
    string inputFrameRate,
    string frameRate,
    int? gopInterval,
    TranscodeAudio? transcodeAudio,
    bool hasVideoSettings,
    bool ignoreDeltaFrames,
    H264Preset? h264Preset,
    bool isBestPerformance,
    bool copyToFilePath,
    bool h264ForceEvenSize,
    bool sendOutputToFileList,
    bool setMaxMuxingQueueSize)
    : StandardOutputNodeData(
        source,
        transcodeVideo,
        outputPath,
        name,
        outputCodec,
        compression,
        pixelFormat,
        inputFrameRate,
        frameRate,
        gopInterval,
        transcodeAudio,
        hasVideoSettings,
        ignoreDeltaFrames,
        h264Preset,
        isBestPerformance,
        copyToFilePath,
        h264ForceEvenSize,
        sendOutputToFileList,
        setMaxMuxingQueueSize,
        false)
{
    /// <summary>
    /// Requires the exact same runtime type, then defers to the FfmpegOutputNodeData equality
    /// overload for the field comparison.
    /// </summary>
    public override bool Equals(INodeData other)
    {
        if (other is null)
            return false;
        if (ReferenceEquals(this, other))
            return true;
        if (other.GetType() != GetType())
            return false;
        return Equals((FfmpegOutputNodeData)other);
    }

    /// <summary>
    /// Yields only the narrative report modifier, without any modifiers the base class would
    /// supply.
    /// </summary>
    public override IEnumerable<IArgumentsModifier> GetArgumentsModifiers()
    {
        yield return new NarrativeReportArgumentsModifier();
    }
}
