using Norderio.Ffmpeg.Util;

namespace Norderio.Ffmpeg.Sources;

/// <summary>
/// Gives an enumerable frame source that also reports its media type and time base.
/// </summary>
public interface IFrameSource : IEnumerable<Frame>
{
	MediaType Type { get; }
	Rational TimeBase { get; }
}
