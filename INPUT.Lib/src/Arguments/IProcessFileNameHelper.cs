using INPUT.Lib.NodeData;

namespace INPUT.Lib.Arguments;

/// <summary>
/// A function that takes a node, and returns an argument value
/// </summary>
public delegate string NodeNameProcessor(INodeData nodeData, string outputPath);

/// <summary>
/// A helper class for handling file names and extensions
/// </summary>
public interface IProcessFileNameHelper
{
    /// <summary>
    /// Process a string that should be a valid value for an output argument
    /// </summary>
    string ProcessOutputFileName(INodeData node, string outputPath);

    /// <summary>
    /// Get a file name based off another file name
    /// </summary>
    string ProcessMultipleOutputFileName(string replacementString, string outputPath);
}
