/*
 * Contract for asynchronous message and error dialogs; errors accept zero or more suggestion
 * strings.
 */
namespace INPUT.Lib.Services;

public interface ICoreDialogService
{
    Task ShowMessageAsync(string title, string message);

    Task ShowErrorAsync(string title, string message, params string[] suggestions);
}
