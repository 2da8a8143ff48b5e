/*
 * Holds an optional preview image string, which may be null.
 */
namespace INPUT.Lib.NodeData;

public interface IHavePreviewImage
{
    string? PreviewImage { get; set; }
}
