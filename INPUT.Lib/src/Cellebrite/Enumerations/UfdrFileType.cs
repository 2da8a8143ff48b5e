/*
 * Two UFDR media kinds: Image is 0, the zero default, and Video is 1.
 */
namespace INPUT.Lib.Cellebrite;

public enum UfdrFileType
{
    Image,
    Video,
}
