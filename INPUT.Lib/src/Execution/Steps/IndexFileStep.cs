/*
 * Looks up the indexing information for one input node and, if the index service treats it as a
 * fast index, loads that index's frames. No frames are loaded when the file info or its index is
 * missing.
 */
using System;
using System.Threading.Tasks;
using INPUT.Lib.Arguments.Interfaces;
using INPUT.Lib.Indexing;

namespace INPUT.Lib.Execution.Steps;
public class IndexFileStep : ExecutionStep {
    private readonly IIndexService _IndexService;
    private readonly IInputNodeData _InputNode;

    public IndexFileStep(IInputNodeData inputNode, IIndexService indexService) {
        _IndexService = indexService ?? throw new ArgumentNullException(nameof(indexService));
        _InputNode = inputNode ?? throw new ArgumentNullException(nameof(inputNode));
    }

    protected override async Task ExecuteImpl(ExecutionContext context) {
        // The cancellation token of the context is passed through, so cancelling the run stops the
        // lookup.
        var file = await _IndexService.GetFileInfo(_InputNode, null, context.Token).ConfigureAwait(false);

        IIndex? index = file?.Index;

        bool isFastIndex = await _IndexService.IsFastIndex(_InputNode).ConfigureAwait(false);

        // Both conditions are required, since a fast index reported without an index object has
        // nothing to load.
        if (isFastIndex && index != null) {
            // Grab the frames
            await index.LoadFramesAsync(context.Token).ConfigureAwait(false);
        }
    }
}
