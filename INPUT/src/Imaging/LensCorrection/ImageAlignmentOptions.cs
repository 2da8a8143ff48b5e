/*
 * Flags for image alignment; IncludeDebugStepImages is the only option bit.
 */
using System;

namespace INPUT.Imaging.LensCorrection;

[Flags]
public enum ImageAlignmentOptions
{
    None = 0,
    IncludeDebugStepImages = 1,
}
