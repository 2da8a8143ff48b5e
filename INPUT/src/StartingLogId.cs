/*
 * Base log ids for each area, set at multiples of 100, e.g. Licensing ids start at 300; Services
 * is marked obsolete.
 */
using System;

namespace INPUT;

public static class StartingLogId
{
    public const int Cases = 100;
    public const int Authentication = 200;
    public const int Licensing = 300;

    [Obsolete("This should be avoided. Use a more exact namespace")]
    public const int Services = 400;

    public const int ProjectMap = 500;
    public const int Evidence = 700;
    public const int VideoPlayback = 800;
    public const int FrameReporting = 900;
}
