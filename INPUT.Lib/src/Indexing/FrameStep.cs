/*
 * Step direction whose values are signed offsets: Forward is +1, None 0 and Backward -1.
 */
namespace INPUT.Lib.Indexing;

public enum FrameStep
{
    Forward = 1,
    None = 0,
    Backward = -1,
}
