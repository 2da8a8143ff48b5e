using INPUT.Lib.Models.Framing;

namespace INPUT.Excel.FrameReporting;

/// <summary>
/// Frame types the frame report writes for frames that carry no picture type of their own.
/// </summary>
internal static class CameraFrame
{
    /// <summary>
    /// Every audio frame decodes on its own, so it is reported as a whole (intra) picture.
    /// </summary>
    public const string FrameTypePicture = Frame.KeyFrameType;
}
