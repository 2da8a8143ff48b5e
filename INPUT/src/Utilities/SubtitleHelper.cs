using System.IO;

namespace INPUT.Utilities;

public static class SubtitleHelper
{
  public static List<string> SubtitleFileExtensions { get; } = [
    bvb.pvx(62524),
    bvb.pvx(62523),
    bvb.pvx(62518),
    bvb.pvx(62509),
    bvb.pvx(62504),
    bvb.pvx(62503),
    bvb.pvx(62498),
    bvb.pvx(62553),
    bvb.pvx(62548),
    bvb.pvx(62546),
  ];

  /// <returns>The first existing file named like the video file with one of the subtitle extensions, or null.</returns>
  public static FileInfo? FindAuxilarySubtitleFile( string videoFilePath )
  {
    // Extensions are tried in list order, so an earlier entry wins when several subtitle files
    // exist.
    return SubtitleFileExtensions
      .Select( ext => new FileInfo( Path.ChangeExtension( videoFilePath, ext ) ) )
      .FirstOrDefault( f => f.Exists );
  }
}
