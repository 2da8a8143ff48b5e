/*
 * Turns an input node into a string result, asynchronously and cancellably.
 */
using System.Threading;
using System.Threading.Tasks;
using INPUT.ViewModels.Nodes;

namespace INPUT.Services;

public interface IPdfAttachmentOutputProcessor
{
    Task<string> ProcessInputNode(IInputNode node, CancellationToken cancellationToken);
}
