/*
 * A node that exposes its metadata, its original and file date-times, and an offset time.
 */
namespace INPUT.ViewModels.Nodes;

public interface IHaveDateMetadata
{
    Lib.NodeData.Metadata NodeMetadata { get; }
    DateTime? OriginalDateTime { get; set; }
    DateTime? FileDateTime { get; set; }
    TimeSpan OffsetTime { get; set; }
}
