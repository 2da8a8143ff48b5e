using System.IO;
using INPUT.Lib.FileList;
using INPUT.Lib.Services.Ffmpeg;

namespace INPUT.Services;

/// <summary>
/// A service providing local caching of audio and visual information.
/// </summary>
public class AudioVisualCacheService : IAudioVisualCacheService
{
    private const string AudioVisualDirectoryName = "AudioVisual";
    private readonly ITempFileManager _TempFileManager;

    /// <summary>
    /// Initializes a new instance of the <see cref="AudioVisualCacheService"/> class.
    /// </summary>
    /// <param name="tempFileManager">
    /// The services managing the temporary file and directory structure for the application.
    /// </param>
    public AudioVisualCacheService(
        ITempFileManager tempFileManager)
    {
        _TempFileManager = tempFileManager;
    }

    /// <inheritdoc />
    public Stream? GetCachedStream(AudioVisualizationRequestBase request)
    {
        var path = GetCachedImageFilePath(request);

        // A missing file is a cache miss, and the caller must render afresh.
        if (!File.Exists(path))
        {
            return null;
        }

        // The caller owns the returned stream and must dispose it.
        return new FileStream(path, FileMode.Open, FileAccess.Read);
    }

    /// <inheritdoc />
    public void SaveCachedStream(Stream stream, AudioVisualizationRequestBase request)
    {
        var path = GetCachedImageFilePath(request);

        // An existing entry is never overwritten; the first stream saved for a hash wins.
        if (File.Exists(path))
        {
            return;
        }

        using var cacheStream = File.Create(path);
        // The source is rewound first, so the stream must be seekable; it is left positioned at
        // its end.
        stream.Seek(0, SeekOrigin.Begin);
        stream.CopyTo(cacheStream);
    }

    /// <summary>
    /// The cache key is the request hash alone, so requests with equal hashes share a file.
    /// </summary>
    private string GetCachedImageFilePath(AudioVisualizationRequestBase request)
    {
        string audioVisualCacheDirectory = Path.Combine(
            _TempFileManager.GetTempDirectory(),
            AudioVisualDirectoryName);

        // This also runs on every lookup, so a removed directory is recreated.
        Directory.CreateDirectory(audioVisualCacheDirectory);

        var filename = request.Hash;
        return Path.Combine(audioVisualCacheDirectory, filename);
    }
}
