using System.Windows;
using System.Windows.Media;

namespace INPUT.Views.Diagram.DiagramDesigner;

/// <summary>
/// Builds the line drawn for a link between two connectors.
/// </summary>
internal static class PathFinder
{
    public static PathFigure GetPath(ConnectorInfo source, ConnectorInfo sink) => GetPath(source.Position, sink.Position);

    /// <summary>
    /// A horizontal S-curve: both control points sit half-way across, one at the start's height and
    /// one at the end's.
    /// </summary>
    public static PathFigure GetPath(Point start, Point end)
    {
        double middle = (start.X + end.X) / 2;
        PathFigure figure = new() { StartPoint = start, IsClosed = false };
        figure.Segments.Add(new BezierSegment(new Point(middle, start.Y), new Point(middle, end.Y), end, true));
        return figure;
    }
}
