/*
 * Finds date-times for frames of input nodes. One member takes non-null metadata and a frame time,
 * one returns a nullable DateTime and accepts null inputs, and one returns object.
 */
using System;
using INPUT.Lib.Models;
using INPUT.Lib.Models.Framing;
using INPUT.ViewModels.Nodes;

namespace INPUT.Interfaces;

public interface IFileDateTimeFinder
{
    DateTime GetFileDateTimeFromFrame(BaseInputNode inputNode, Frame? frame, FfmpegMetadata metadata, DateTime frameTime);
    object GetFrameTime(Frame? frame, BaseInputNode node, VideoFileInfo? file);
    DateTime? GetFrameTime(BaseInputNode? inputNode, Frame? frame, FfmpegMetadata? metadata);
}
