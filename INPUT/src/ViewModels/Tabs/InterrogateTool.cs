/*
 * Interrogation tools with display descriptions. Unknown is 0, and Exif has no Description
 * attribute.
 */
using INPUT.ViewModels.Nodes;
using System.ComponentModel;

namespace INPUT.ViewModels.Tabs;

public enum InterrogateTool
{
    Unknown,
    [Description("Media Info")] MediaInfo,
    [Description("Graph Studio")] GraphStudio,
    Exif,
    [Description("Hex")] Hex,
    [Description("Hex (Current Position)")] HexCurrent,
}
