using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace Norderio.Ffmpeg.Sources;

/// <summary>
/// Describes where input is read from; Url may be a file path or a protocol address, depending on
/// the demuxer.
/// </summary>
public interface IInputSource
{
	/// <summary>
	/// Forces a specific demuxer
	/// </summary>
	string Format { get; }
	/// <summary>
	/// A null or empty Format lets the demuxer be probed from the input.
	/// </summary>
	string Url { get; }
}
