/*
 * Which flyout panel is open, with None as the default.
 */
using System.Windows;
using System.Windows.Controls;

namespace INPUT.Views.Tabs;

public enum OpenedFlyout
{
    None,
    Metadata,
    Map,
    Window,
    Transcript,
    Presenter,
    VideoInterrogation,
    VideoRedaction,
}
