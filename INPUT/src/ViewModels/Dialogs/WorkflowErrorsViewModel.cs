/*
 * Exposes an execution error's title, description and suggested solutions to an error dialog. The
 * messenger and dispatcher for the base dialog come from the service locator instead of being
 * passed in.
 */
using System.Collections.Generic;
using INPUT.Interfaces;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Lib;
using INPUT.Lib.Execution;

namespace INPUT.ViewModels.Dialogs;

internal class WorkflowErrorsViewModel : DialogViewModel
{
    public string Title { get; }
    public string Description { get; }
    public IReadOnlyList<string> SuggestedSolutions { get; }

    /// <summary>
    /// A given title or exception message replaces the error's own title or description.
    /// </summary>
    public WorkflowErrorsViewModel(IExecutionError error, string? title = null, string? exceptionMessage = null)
        : base(Locator.GetRequiredService<IMessenger>(), Locator.GetRequiredService<IDispatcher>())
    {
        ArgumentNullException.ThrowIfNull(error);
        Title = title ?? error.Title;
        Description = exceptionMessage ?? error.Description;
        // A null solution list becomes an empty one, so SuggestedSolutions is never null.
        SuggestedSolutions = error.SuggestedSolutions ?? [];
    }
}
