/*
 * Holds the preprocessing state and an optional converted file name.
 */
namespace INPUT.Lib.NodeData;

public interface IHavePreProcessedState
{
    PreProcessedState PreProcessedState { get; set; }
    string? PreProcessConvertedFileName { get; set; }
}
