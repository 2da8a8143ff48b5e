/*
 * Contract that loads metadata onto a file input node; the cancellation token is optional.
 */
using System.Threading;
using System.Threading.Tasks;
using INPUT.ViewModels.Nodes;

namespace INPUT.Execution;

public interface IMetadataService
{
    Task LoadMetadataOnNode(BaseFileInputNode node, CancellationToken token = default);
}
