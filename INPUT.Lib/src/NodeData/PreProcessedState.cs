/*
 * Which preprocessing a file has had; None is the zero default.
 */
namespace INPUT.Lib.NodeData;

public enum PreProcessedState
{
    None,
    MEncoder,
    Transcoded,
    SystemPreprocessed
}
