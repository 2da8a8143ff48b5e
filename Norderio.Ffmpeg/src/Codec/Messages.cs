namespace Norderio.Ffmpeg.Codec;

/// <summary>
/// Log message templates of the codec contexts.
/// </summary>
internal static class Messages
{
	public const string EncoderOpenFailed = "Opening the encoder failed with error {Error}: {Message}";

	public const string DecoderOpenFailed = "Opening the decoder failed with error {Error}: {Message}";
}
