/*
 * Extension that awaits an async relay command only if its CanExecute check passes for the given
 * parameter.
 */
using System.Windows.Input;
using CommunityToolkit.Mvvm.Input;

namespace INPUT.Commands;

public static class CommandMixins
{
    public static async Task<bool> ExecuteIfAbleAsync(this IAsyncRelayCommand command, object parameter)
    {
        if (command.CanExecute(parameter))
        {
            await command.ExecuteAsync(parameter);
            return true;
        }
        
        // False tells callers the command was skipped, not that it failed.
        return false;
    }
}
