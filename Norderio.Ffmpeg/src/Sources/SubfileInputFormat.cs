/*
 * Reads a byte range of a local file through an ffmpeg subfile URL.
 */
namespace Norderio.Ffmpeg.Sources;

public record SubfileInputFormat(FileInfo File, string Format) : IInputSource, IFileInputSource
{
    public long? Start { get; init; }
    
    public long? End { get; init; }
    
    public SubfileInputFormat(FileInfo File) : this(File, null) { }
    
    public SubfileInputFormat(string path, string? format = null) : this(new FileInfo(path), format) { }
    
    /// <summary>
    /// Unset bounds default to 0 and the file length, giving start,0,end,5000 for a 5000-byte file.
    /// </summary>
    public string Url => $"subfile,,start,{Start ?? 0},end,{End ?? File.Length},,:{File.FullName}";
}
