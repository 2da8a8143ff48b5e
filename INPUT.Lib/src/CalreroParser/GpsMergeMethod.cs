/*
 * Two merge choices, each tagged with a Value string equal to its member name.
 */
using INPUT.Common.ComponentModel;

namespace INPUT.Lib.CalreroParser;

public enum GpsMergeMethod
{
    [Value("StreamIndexMatch")]
    StreamIndexMatch,

    [Value("NextGpsStream")]
    NextGpsStream,
}
