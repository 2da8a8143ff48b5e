/*
 * Ties a diagram connection to a span identifier, with offsets for its start and end. The
 * constructor takes floats but stores them as doubles.
 */
using Telerik.Windows.Diagrams.Core;
namespace INPUT.Models;

internal class ConnectionAnchorInformation
{
    public ConnectionAnchorInformation(string relatedSpanId, IConnection connection, float startDifference, float endDifference)
    {
        RelatedSpanId = relatedSpanId;
        Connection = connection;
        StartDifference = startDifference;
        EndDifference = endDifference;
    }

    public string RelatedSpanId { get; set; }

    public IConnection Connection { get; set; }

    /// <summary>
    /// Read through Connection, so this throws if Connection is null.
    /// </summary>
    public string RelatedShapeId => Connection.Id;

    public double StartDifference { get; set; }

    public double EndDifference { get; set; }
}
