/*
 * Input given directly as a URL with an explicit ffmpeg format.
 */
namespace Norderio.Ffmpeg.Sources;

public record UriInputSource(string Format, string Url) : IInputSource;
