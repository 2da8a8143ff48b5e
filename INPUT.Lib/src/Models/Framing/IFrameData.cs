/*
 * Minimal frame identity: a seek id Guid plus a stream index.
 */
namespace INPUT.Lib.Models.Framing;

public interface IFrameData
{
    Guid SeekId { get; }
    int StreamIndex { get; }
}
