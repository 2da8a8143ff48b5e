using CommunityToolkit.Mvvm.Messaging.Messages;
using INPUT.Lib.Messages;
using INPUT.Models;

namespace INPUT.ViewModels.Mapping.ProjectMap;

/// <summary>
///     Message sent to preview annotation filters.
/// </summary>
public record PreviewAnnotationFiltersMessage : DeferrableMessage
{
    /// <summary>
    ///     Gets or sets the annotation snapshot buffer associated with this message.
    /// </summary>
    public BitmapSnapshotBuffer? SnapshotBuffer { get; set; }
}
