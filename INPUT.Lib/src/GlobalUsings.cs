/*
 * Exposes one shared ActivitySource to library code through a global static using.
 */
global using static INPUT.Lib.GlobalUsings;
using System.Diagnostics;

namespace INPUT.Lib;

public static class GlobalUsings
{
    public static ActivitySource CctvActivity { get; } = new ActivitySource("Norderio.Cctv");
}
