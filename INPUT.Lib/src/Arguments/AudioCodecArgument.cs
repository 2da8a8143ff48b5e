/*
 * Audio codec switch "-c:a"; Copy is one shared "copy" instance.
 */
namespace INPUT.Lib.Arguments;

public class AudioCodecArgument(string value) : CodecArgument("a", value)
{
	public static AudioCodecArgument Copy { get; } = new("copy");
}
