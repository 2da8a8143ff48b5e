/*
 * Contract for copying an input node while keeping its static type TNode.
 */
using INPUT.ViewModels.Nodes;

namespace INPUT.Services.FileList;

internal interface IInputNodeService
{
    TNode Copy<TNode>(TNode node) where TNode : BaseInputNode;
}
