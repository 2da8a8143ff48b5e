/*
 * Records an image move as before-and-after top-left WPF points and page numbers, storing each
 * unchecked.
 */
using System.Windows;

namespace INPUT.ViewModels.Tabs.Tools;

public class ImageLocationChangedEventArgs(Point previousTopLeft, Point newTopLeft, int previousPage, int newPage)
{
    public Point PreviousTopLeft { get; set; } = previousTopLeft;
    public Point NewTopLeft { get; set; } = newTopLeft;
    public int PreviousPage { get; set; } = previousPage;
    public int NewPage { get; set; } = newPage;
}
