/*
 * An item that reports whether back and forward navigation are available.
 */
using MediaDevices;

namespace INPUT.Views.VfrLightboard;

interface INavigationItem
{
    public bool CanGoBack { get; }
    public bool CanGoForward { get; }
}
