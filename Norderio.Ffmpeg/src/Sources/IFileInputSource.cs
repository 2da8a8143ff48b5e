using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace Norderio.Ffmpeg.Sources;

/// <summary>
/// Gives an input source backed by a local file.
/// </summary>
public interface IFileInputSource
{
	FileInfo File { get; }
}
