/*
 * Sync warning kinds for merged items; None is the zero default.
 */
namespace INPUT.Lib.Models;

public enum MergedSyncWarning
{
    None,
    TimingSynced,
    TimingNotSynced,
    AutoSyncDoubleCheck,
    MissingFileStartTimes
}
