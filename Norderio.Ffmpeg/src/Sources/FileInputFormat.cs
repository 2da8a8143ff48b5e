/*
 * Names an input file for ffmpeg, with an optional format string, and exposes the file's full path
 * as Url.
 */
namespace Norderio.Ffmpeg.Sources;

public record FileInputFormat(FileInfo File, string? Format) : IInputSource, IFileInputSource
{
    public FileInputFormat(FileInfo File) : this(File, null)
    {
    }

    public FileInputFormat(string path, string? format = null) : this(new FileInfo(path), format)
    {
    }

    public string Url => File.FullName;
}
