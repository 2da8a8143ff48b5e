using System.Windows;
using Telerik.Windows.Diagrams.Core;

namespace INPUT.Utilities
{
    /// <summary>
    /// Utility class for RadDiagram, containing a set of useful extensions related to diagram shapes and connections.
    /// </summary>
    public static class DiagramUtils
    {
        /// <summary>
        /// A Diagram connection is considered "inside bounds" if its start or endpoints are located within the provided bounds
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="bounds"></param>
        /// <returns>A boolean to indicate if a given connection is inside the given bounds</returns>
        public static bool IsConnectionInsideBounds(this IConnection connection, Rect bounds)
        {
            // Right edge is exclusive but bottom edge inclusive, so a point exactly on
            // bounds.Right is outside while one on bounds.Bottom is inside.
            bool startPointInsideBounds = connection.StartPoint.X >= bounds.Left && connection.StartPoint.X < bounds.Right && connection.StartPoint.Y >= bounds.Top &&
                                          connection.StartPoint.Y <= bounds.Bottom;

            bool endPointInsideBounds = connection.EndPoint.X >= bounds.Left && connection.EndPoint.X < bounds.Right && connection.EndPoint.Y >= bounds.Top &&
                                        connection.EndPoint.Y <= bounds.Bottom;

            // Either endpoint suffices, so a connection crossing the rectangle with both ends
            // outside counts as not inside.
            return startPointInsideBounds || endPointInsideBounds;
        }

        /// <summary>
        /// A Diagram shape is considered "inside bounds" if any part of the shape can be found within the given bounds
        /// </summary>
        /// <param name="shape"></param>
        /// <param name="boundingRect"></param>
        /// <returns>A boolean to indicate if any part of a shape is inside the provided bounds</returns>
        public static bool IsDiagramItemInsideBounds(this IDiagramItem shape, Rect boundingRect)
        {
            // The first four checks catch a shape corner lying in the selection, edges inclusive
            // on every side.
            Point topLeft = shape.Bounds.TopLeft;
            bool isInBounds = topLeft.X >= boundingRect.Left && topLeft.X <= boundingRect.Right && topLeft.Y >= boundingRect.Top && topLeft.Y <= boundingRect.Bottom;

            Point bottomLeft = shape.Bounds.BottomLeft;
            bool isBottomLeftInBounds = bottomLeft.X >= boundingRect.Left && bottomLeft.X <= boundingRect.Right && bottomLeft.Y >= boundingRect.Top && bottomLeft.Y <= boundingRect.Bottom;

            Point bottomRight = shape.Bounds.BottomRight;
            bool isBottomRightInBounds = bottomRight.X >= boundingRect.Left && bottomRight.X <= boundingRect.Right && bottomRight.Y >= boundingRect.Top && bottomRight.Y <= boundingRect.Bottom;

            Point topRight = shape.Bounds.TopRight;
            bool isTopRightInBounds = topRight.X >= boundingRect.Left && topRight.X <= boundingRect.Right && topRight.Y >= boundingRect.Top && topRight.Y <= boundingRect.Bottom;

            // The next four catch a selection smaller than the shape, where no shape corner can
            // fall inside it.
            Point boundsTopLeft = new Point(boundingRect.Left, boundingRect.Top);
            bool areBoundsTopLeftInsideShape = IsPointInsideShape(shape, boundsTopLeft);
            Point boundsTopRight = new Point(boundingRect.Right, boundingRect.Top);
            bool areBoundsTopRightInsideShape = IsPointInsideShape(shape, boundsTopRight);
            Point boundsBottomLeft = new Point(boundingRect.Left, boundingRect.Bottom);
            bool areBoundsBottomLeftInsideShape = IsPointInsideShape(shape, boundsBottomLeft);
            Point boundsBottomRight = new Point(boundingRect.Right, boundingRect.Bottom);
            bool areBoundsBottomRightInsideShape = IsPointInsideShape(shape, boundsBottomRight);

            // Corner tests alone miss a cross overlap: a shape 0–100 wide by 40–60 tall against a
            // selection 40–60 wide by 0–100 tall overlaps, yet no corner of either lies inside the
            // other, so this returns false.
            bool wasInBounds = isInBounds || isBottomLeftInBounds
                                          || isBottomRightInBounds || isTopRightInBounds
                                          || areBoundsTopLeftInsideShape || areBoundsTopRightInsideShape
                                          || areBoundsBottomLeftInsideShape
                                          || areBoundsBottomRightInsideShape;

            return wasInBounds;
        }

        /// <summary>
        /// Checks whether the given point lies within the bounds of the shape
        /// </summary>
        /// <param name="shape"></param>
        /// <param name="p"></param>
        /// <returns>A boolean indicating if the given point is inside a shape</returns>
        public static bool IsPointInsideShape(this IDiagramItem shape, Point p)
        {
            // Like connection endpoints, the right edge is exclusive and the bottom inclusive; a
            // point at X equal to Bounds.Right is outside.
            return p.X >= shape.Bounds.Left && p.Y >= shape.Bounds.Top && p.X < shape.Bounds.Right && p.Y <= shape.Bounds.Bottom;
        }
        /// <summary>
        /// Checks whether the given point lies on the connection's path (start point, connection points, end point),
        /// within a few pixels of one of its segments
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="p"></param>
        /// <returns>A boolean indicating if the given point is on the connection</returns>
        public static bool IsPointInsideConnection(this IConnection connection, Point p)
        {
            const double tolerance = 5;
            var points = new List<Point> { connection.StartPoint };
            points.AddRange(connection.ConnectionPoints);
            points.Add(connection.EndPoint);
            for (int i = 1; i < points.Count; i++)
            {
                Vector segment = points[i] - points[i - 1];
                double t = segment.LengthSquared == 0 ? 0 : Math.Clamp(Vector.Multiply(p - points[i - 1], segment) / segment.LengthSquared, 0, 1);
                if ((p - (points[i - 1] + (t * segment))).Length <= tolerance)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
