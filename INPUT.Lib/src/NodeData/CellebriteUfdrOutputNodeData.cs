/*
 * Defines an output node type that takes the same settings as StandardOutputNodeData and passes
 * each one through unchanged, except that the last base constructor argument is fixed to false and
 * cannot be chosen by callers. Equality, hashing and every other member come from the base class.
 */
namespace INPUT.Lib.NodeData;

public class CellebriteUfdrOutputNodeData(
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
    : StandardOutputNodeData(source, transcodeVideo, outputPath, name, outputCodec,
        compression, pixelFormat, inputFrameRate, frameRate, gopInterval,
        transcodeAudio, hasVideoSettings, ignoreDeltaFrames, h264Preset,
        isBestPerformance, copyToFilePath, h264ForceEvenSize, sendOutputToFileList,
        setMaxMuxingQueueSize, false);
