using System.Windows;

namespace INPUT.Views.Diagram.DiagramDesigner;

/// <summary>
/// Where a connector sits on the canvas and which side of its item it faces.
/// </summary>
public struct ConnectorInfo
{
    public Point Position { get; set; }

    public ConnectorOrientation Orientation { get; set; }

    /// <summary>
    /// Set when the link starts at another node on the source's path, so it is drawn with an offset.
    /// </summary>
    public bool WithOffset { get; set; }
}
