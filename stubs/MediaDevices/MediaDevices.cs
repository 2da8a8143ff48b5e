// Stand-in for the MediaDevices package (not served here). The app imports the MediaDevices namespace
// (Views/VfrLightboard/INavigationItem.cs) but uses none of its types, so the stand-in only declares the namespace.
namespace MediaDevices;

internal static class NamespaceMarker
{
}
