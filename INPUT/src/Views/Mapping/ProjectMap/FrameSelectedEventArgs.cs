using INPUT.Converters;
using INPUT.Lib.Models.Framing;
using System.Windows;
using Telerik.Windows.Controls;

namespace INPUT.Views.Mapping.ProjectMap;

/// <summary>
/// An event containing information for which <see cref="Frame"/> was selected.
/// </summary>
public record FrameSelectedEventArgs(Frame Frame);

/// <summary>
/// Either position may be null, so a message can set only the clip start or only the clip end.
/// </summary>
public record ClipPositionsSetMessage(double? StartTimePosition, double? EndTimePosition);
