using Norderio.Ffmpeg.Models;
using Norderio.Ffmpeg;

namespace INPUT.Lib.NodeData.MacroblockNodeData;

/// <summary>
/// Provides a specialized class that is meant to configure Ffmpeg to receive
/// and transcode stdout content for the given output video.
/// </summary>
public class MacroblockOutputNodeData : FfmpegOutputNodeData
{
	/// <param name="source">
	/// Video frame stream to be considered as the source of data to be
	/// processed by this output.
	/// </param>
	public MacroblockOutputNodeData(object? source,
		TranscodeVideo? transcodeVideo,
		string outputPath,
		string? name,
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
		bool copyToFilePath,
		bool h264ForceEvenSize,
		bool sendOutputToFileList,
		bool setMaxMuxingQueueSize,
		bool movFastStart) : base(source, transcodeVideo, outputPath, name, outputCodec, compression, pixelFormat, inputFrameRate, frameRate, gopInterval, transcodeAudio, hasVideoSettings, ignoreDeltaFrames, h264Preset, isBestPerformance, copyToFilePath, h264ForceEvenSize, sendOutputToFileList, setMaxMuxingQueueSize, movFastStart)
	{
	}
}
