/*
 * Contract for pre-processing a node's file with a forced input codec, cancellably.
 */
using System.Threading;
using System.Threading.Tasks;
using INPUT.Lib.FileList;
using INPUT.ViewModels.Nodes;

namespace INPUT.Services;

public interface IPreProcessFileService
{
    Task PreProcessFileOption(BaseInputNode node, ForceInputCodec codec, CancellationToken cancellationToken);
}
