/*
 * Internal read-only flag saying whether inputs should be processed.
 */
namespace INPUT.Lib.NodeData;

internal interface INeedProcessedInputs
{
    bool ProcessInputs { get; }
}
