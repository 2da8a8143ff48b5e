/*
 * An ffmpeg output node with no fields of its own. One constructor forwards every setting to the
 * base class for Json.NET, and the other fills in defaults from just a source, a path and a
 * performance flag.
 */
using System.IO;

using Newtonsoft.Json;

namespace INPUT.Lib.NodeData;

public class StandardOutputNodeData : FfmpegOutputNodeData
{
    [JsonConstructor]
    public StandardOutputNodeData(object source,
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
        bool setMaxMuxingQueueSize,
        bool movFastStart) : base(source, transcodeVideo, outputPath, name, outputCodec, compression, pixelFormat, inputFrameRate, frameRate, gopInterval, transcodeAudio, hasVideoSettings, ignoreDeltaFrames, h264Preset, isBestPerformance, copyToFilePath, h264ForceEvenSize, sendOutputToFileList, setMaxMuxingQueueSize, movFastStart)
    {
    }

    /// <summary>
    /// Name becomes the file-name part of outputPath, so out/clip.mp4 gives clip.mp4. The codec is
    /// Standard, the pixel format is SameAsInput and hasVideoSettings is true; every other flag is
    /// false and the nullable settings are null.
    /// </summary>
    public StandardOutputNodeData(object source, string outputPath, bool isBestPerformance)
        : this(source, null, outputPath, Path.GetFileName(outputPath), OutputCodec.Standard, null, PixelFormat.SameAsInput, null, null, null, null, true, false, null, isBestPerformance, false, false, false, false, false)
    {
    }
}
