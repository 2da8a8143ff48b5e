using INPUT.Execution;
using INPUT.ViewModels.Nodes;

using Microsoft.Extensions.Logging;

namespace INPUT.ViewModels.Tabs.Tools;

/// <summary>
/// Handle generation of subclip overlays.
/// </summary>
public partial class CameraMatchOverlayViewModel
{
    /// <summary>
    /// Save the most generic settings from the instance to <see cref="OutputNode"/>
    /// of the graph.
    /// </summary>
    private void ApplyStateToInstance()
    {
        // Later runs write next to the chosen output file unless a working folder is set again, as
        // happens before the graph runs.
        _OutputNode.WorkingDirectory = outputFile.Directory;
    }


}
