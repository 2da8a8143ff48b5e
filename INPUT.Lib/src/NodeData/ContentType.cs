/*
 * Content categories; Unknown is the zero default for an unset value.
 */
namespace INPUT.Lib.NodeData;

public enum ContentType
{
    Unknown,
    Pdf,
    Spreadsheet,
    QualityControl,
    PhotoMedia,
    Audio,
    Video,
}
