/*
 * Exposes an async relay command whose parameter is a BaseInputNode.
 */
using INPUT.ViewModels.Nodes;
using CommunityToolkit.Mvvm.Input;

namespace INPUT.Commands;

public interface IInterrogateCommands
{
    IAsyncRelayCommand<BaseInputNode> RequestInterrogateCommand { get; }
}
