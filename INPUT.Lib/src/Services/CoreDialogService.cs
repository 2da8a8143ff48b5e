/*
 * Implements the dialog service by writing errors and messages to the logger instead of showing
 * anything, and returns an already completed task.
 */
using Microsoft.Extensions.Logging;

namespace INPUT.Lib.Services;

public class CoreDialogService(ILogger<CoreDialogService> logger) : ICoreDialogService
{
    private ILogger Logger { get; } = logger ?? throw new ArgumentNullException(nameof(logger));

    public Task ShowErrorAsync(string title, string message, params string[] suggestions)
    {
        // Suggestions are joined with newlines into one logged value; an empty array logs an empty
        // string.
        Logger.LogError("Title: {title} Message: {message} Suggestions: {suggestions}", title, message,
            String.Join(Environment.NewLine, suggestions));
        return Task.CompletedTask;
    }

    public Task ShowMessageAsync(string title, string message)
    {
        Logger.LogInformation("Title: {title} Message: {message}", title, message);
        return Task.CompletedTask;
    }
}
