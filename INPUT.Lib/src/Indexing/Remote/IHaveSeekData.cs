/*
 * Seek parameters: stream index, a SeekInTime flag, a PTS and a byte position.
 */
namespace INPUT.Lib.Indexing.Remote;

public interface IHaveSeekData
{
    int StreamIndex { get; }
    bool SeekInTime { get; }
    long Pts { get; }
    long BytePosition { get; }
}
