using Telerik.Windows.Diagrams.Core;
namespace INPUT.Models;

/// <summary>
/// Links a diagram shape to the span id it is anchored to, with its offset from the span's first
/// layout box.
/// </summary>
internal class ShapeAnchorInformation
{
    public ShapeAnchorInformation(string relatedSpanId, IShape shape, float xOffset, float yOffset)
    {
        RelatedSpanId = relatedSpanId;
        Shape = shape;
        XOffset = xOffset;
        YOffset = yOffset;
    }

    public string RelatedSpanId { get; set; }

    public IShape Shape { get; set; }

    public string RelatedShapeId => Shape.Id;

    public double XOffset { get; set; }

    public double YOffset { get; set; }
}
