/*
 * Output grouping categories; each Description matches its member name except
 * GeneratedByInvestigate, whose Description is GeneratedGroupName.
 */
using System.ComponentModel;

namespace INPUT.Lib.FileList;

public enum OutputGroup
{
    [Description ("GeneratedGroupName")]
    GeneratedByInvestigate,

    [Description ("Reports")]
    Reports,

    [Description ("NarrativeReport")]
    NarrativeReport,

    [Description ("Other")]
    Other,
    [Description ("WorksheetOutputs")]
    WorksheetOutputs,
}
