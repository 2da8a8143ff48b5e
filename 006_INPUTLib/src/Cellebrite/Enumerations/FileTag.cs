namespace INPUT.Lib.Cellebrite.Enumerations;

/// <summary>
/// Classifies a file item as either a still image or a video.
/// </summary>
public enum FileTag
{
    Image,
    Video,
}
