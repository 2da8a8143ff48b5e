/*
 * Returns wrapped video frames, either a requested frame or the one reached by stepping from a
 * frame in a FrameStep direction.
 */
using INPUT.Lib.Ffmpeg;
using INPUT.Lib.Models;
using INPUT.Lib.Models.Framing;

namespace INPUT.Lib.Indexing;

public interface IFrameStepper
{
    void Initialize (VideoFileInfo videoFileInfo);
    void Reset ();
    Task<AvFrameWrapper> GetFrame (VideoFileInfo videoFileInfo, Frame frame, CancellationToken token);

    Task<AvFrameWrapper> StepAsync (
        Frame applicationFrame,
        FrameStep frameStepDirection,
        CancellationToken token);
}
