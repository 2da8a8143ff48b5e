namespace Norderio.Ffmpeg.Codec;

/// <summary>
/// Log message templates of the codec contexts.
/// </summary>
internal static class Messages
{
	public const string AvcodecOpenFailed = "Opening the encoder failed with error {Error}: {Message}";

	public const string AvcodecOpenFailed2 = "Opening the decoder failed with error {Error}: {Message}";
}
