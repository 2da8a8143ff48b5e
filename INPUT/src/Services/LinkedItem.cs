/*
 * Holds an item tied to a node and an optional hyperlink, with its file, page and rectangle; only
 * the coordinates can change after construction.
 */
namespace INPUT.Services;

public class LinkedItem(Guid? hyperlinkId, Guid nodeId, string name, string filePath, Telerik.Windows.Documents.Model.RectangleF coordinates, int page)
{
    public Guid? HyperlinkId { get; } = hyperlinkId;
    public Guid NodeId { get; } = nodeId;
    public string FilePath { get; } = filePath;

    public Telerik.Windows.Documents.Model.RectangleF Coordinates { get; set; } = coordinates;
    public int PageNumber { get; } = page;
    public string Name { get; } = name;
}
