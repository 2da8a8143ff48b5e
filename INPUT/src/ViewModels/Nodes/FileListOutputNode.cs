/*
 * Configures a standard output node that always uses the Standard output codec and adds three
 * plain bool options: MaintainGaps, which starts true, and StitchOutput and HoldGapFrames, which
 * start false.
 */
using INPUT.Interfaces;
using INPUT.Properties;
using INPUT.Services.Workflows;
using Microsoft.Extensions.Options;
using INPUT.Lib.NodeData;

namespace INPUT.ViewModels.Nodes;

public class FileListOutputNode : StandardOutputNode
{
    public bool MaintainGaps { get; set; } = true;

    public FileListOutputNode(IDialogService dialogService,
                              ILocalizer stringLocalizer,
                              IOptionsMonitor<WorkflowOptions> settings,
                              INodeExtensionService nodeExtensionService)
        : base(dialogService, stringLocalizer, settings, nodeExtensionService)
    {
        // This runs after the base constructor, so it replaces any codec the base may have set.
        OutputCodec = OutputCodec.Standard;
    }


    public bool StitchOutput { get; set; }

    public bool HoldGapFrames { get; set; }
}
