using System.Collections.Generic;
using INPUT.Interfaces;
using CommunityToolkit.Mvvm.Messaging;

namespace INPUT.ViewModels.Dialogs;

/// <summary>
/// Read-only dialog data: a title, a description and a list of suggested solutions, set only at
/// construction.
/// </summary>
internal class WorkflowErrorsViewModel : DialogViewModel
{
    public string Title { get; }
    public string Description { get; }
    public IReadOnlyList<string> SuggestedSolutions { get; }
}
