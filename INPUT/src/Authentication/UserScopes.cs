/*
 * Bit-flag set of user permissions, where each member's Value attribute holds the scope string it
 * maps to, such as investigate.history.delete for HistoryDelete. Members are powers of two from 1
 * to 4096, so any mix of scopes fits in one int and combines with bitwise OR.
 */
using System;
using INPUT.Common.ComponentModel;

namespace INPUT.Authentication;

/// <summary>
/// With Flags, ToString names every set member, e.g. FiltersCropResize | NarrativeReport is 129 and
/// prints both names.
/// </summary>
[Flags]
public enum UserScopes
{
    /// <summary>
    /// None is the empty set; HasFlag(None) is true for every value, so test for no scopes with
    /// equality instead.
    /// </summary>
    None                                             = 0,
    [Value("investigate.filters.cropresize")]        FiltersCropResize            = 1,
    [Value("investigate.filters.blurpadrotate")]     FiltersBlurPadRotate         = 2,
    [Value("investigate.filters.levelsdeinterlace")] FiltersLevelsDeinterlace     = 4,
    [Value("investigate.filters.outputoptions")]     FiltersOutputOptions         = 8,
    [Value("investigate.advanced.stitchmulticam")]   AdvancedStitchMultiCam       = 16,
    [Value("investigate.advanced.mergedecimatestabilize")]
    AdvancedMergeDecimateStabilize                  = 32,
    [Value("investigate.advanced.onscreentext")]    AdvancedOnScreenText           = 64,
    [Value("investigate.narrativereport.any")]      NarrativeReport                = 128,
    [Value("investigate.vfrlightboard.any")]        VfrLightboard                  = 256,
    [Value("investigate.cameramatchoverlay.any")]   CameraMatchOverlay             = 512,
    [Value("investigate.tools.duplicatedetectmacroblock")]
    ToolsDuplicateDetectMacroblock                  = 1024,
    [Value("investigate.history.delete")]           HistoryDelete                  = 2048,
    [Value("investigate.frameanalysis.any")]        FrameAnalysis                  = 4096
}
