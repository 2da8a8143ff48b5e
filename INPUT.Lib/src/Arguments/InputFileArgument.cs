/*
 * An "-i" input with its own modifier list and stream list, both empty at first. Each read of
 * InputFormat builds a new source whose Url is the current Value and whose Format is null.
 */
using Norderio.Ffmpeg.Sources;
using INPUT.Lib.Arguments.Interfaces;
using Stream = INPUT.Lib.Models.Stream;

namespace INPUT.Lib.Arguments;

public class InputFileArgument(string ffmpegInput) : SimpleSwitchArgument("-i", ffmpegInput), IFfmpegInputArgument
{
	public IList<IOption> ModifierArguments { get; } = [];

	public IReadOnlyList<Stream> Streams { get; init; } = Array.Empty<Stream>();

	public IInputSource InputFormat => new RawInputSource(Value);

	private class RawInputSource(string url) : IInputSource
	{
		public string Format { get; } = null!;
		public string Url { get; } = url;
	}
}
