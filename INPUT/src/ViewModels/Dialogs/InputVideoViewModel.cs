/*
 * Holds a rectangular region tied to a filter graph. Its position and size are observable
 * properties, and each change also raises a notification for the derived Right or Bottom edge. The
 * constructor requires a non-null graph and takes the top-left corner from a floating-point
 * location.
 */
using System.Windows.Media;
using Norderio.Ffmpeg.Filters;
using CommunityToolkit.Diagnostics;
using CommunityToolkit.Mvvm.ComponentModel;
using INPUT.ViewModels.Nodes;
using Point = System.Windows.Point;

namespace INPUT.ViewModels.Dialogs;

public partial class InputVideoViewModel : ObservableObject
{
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(Right))]
    private int _X;

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(Bottom))]
    private int _Y;

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(Right))]
    private int _Width;

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(Bottom))]
    private int _Height;

    public Norderio.Ffmpeg.Filters.Graph<INPUT.ViewModels.Nodes.INode> Graph { get; }

    public int NodePathIndex { get; init; }

    [ObservableProperty]
    private bool _IsEnabled;

    /// <summary>
    /// Gets the right boundary of the region.
    /// </summary>
    public int Right => X + Width;

    /// <summary>
    /// Gets the bottom boundary of the region.
    /// </summary>
    public int Bottom => Y + Height;

    public int Row { get; internal set; }

    public int Column { get; internal set; }

    /// <summary>
    /// A change of Image raises change notifications for Width and Height, even though neither
    /// value is assigned here.
    /// </summary>
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(Width), nameof(Height))]
    private ImageSource? _Image;

    public InputVideoViewModel(
        Graph<INode> graph,
        Point location)
    {
        // Throws for a null graph before any property is set.
        Guard.IsNotNull(graph, nameof(graph));

        Graph = graph;
        // The cast truncates toward zero, so an X of 12.7 becomes 12 and -0.5 becomes 0.
        X = (int)location.X;
        Y = (int)location.Y;
    }
}
