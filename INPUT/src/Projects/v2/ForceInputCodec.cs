/*
 * Lists the codecs an input can be forced to; Auto is the zero default.
 */
namespace INPUT.Projects.v2;

public enum ForceInputCodec
{
    Auto,
    H264,
    H263,
    Mpeg2,
    Mjpeg,
    M4V,
}
