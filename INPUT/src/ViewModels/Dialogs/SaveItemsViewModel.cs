/*
 * Builds the state for a save-before-close dialog: an entry for the current project, one for the
 * selected workflow, and the jobs processing at construction time. IsComplete turns true once no
 * entry is modified and none of those jobs is still processing.
 */
using CommunityToolkit.Diagnostics;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Collections;
using INPUT.Interfaces;
using INPUT.Lib.Extensions;
using INPUT.Localization;
using INPUT.Messages;
using INPUT.Projects;
using INPUT.Properties;
using INPUT.ViewModels.Tabs;

namespace INPUT.ViewModels.Dialogs;

public class SaveItemsViewModel : DialogViewModel
{
	public IList<SaveItem> Items { get; } = new ConcurrentCollection<SaveItem>(null);
	public IList<ProgressItem> Jobs { get; } = new ConcurrentCollection<ProgressItem>(null);

	/// <summary>
	/// Jobs is filtered once in the constructor, so jobs started later are never checked here.
	/// </summary>
	public bool IsComplete => Items.All(x => !x.IsModified) && Jobs.All(x => x.State != ProgressState.Processing);

	public SaveItemsViewModel(IMessenger messenger, IDispatcher dispatcher, ILocalizer stringLocalizer, ProjectViewModel project, JobProgressViewModel jobsViewModel, WorkflowTabViewModel workflowTabView)
		: base(messenger, dispatcher)
	{
		Guard.IsNotNull(stringLocalizer);
		Guard.IsNotNull(project);
		Guard.IsNotNull(jobsViewModel);
		Guard.IsNotNull(workflowTabView);

		Items.Add(new ProjectSaveItem(messenger)
		{
			Item = project,
			IsModified = project.IsModified,
			Name = stringLocalizer.GetString(LocalizationKey.DialogSavePrompt, project.Name ?? string.Empty)
		});

		// With no selected workflow, Item is null, the entry starts unmodified and the prompt gets
		// an empty name.
		Items.Add(new SaveItem()
		{
			Item = workflowTabView.SelectedWorkflow,
			IsModified = workflowTabView.SelectedWorkflow?.IsModified ?? false,
			Name = stringLocalizer.GetString(LocalizationKey.DialogSavePrompt, workflowTabView.SelectedWorkflow?.Name ?? string.Empty)
		});

		Jobs.AddRange(jobsViewModel.AllProgressItems.Where(x => x.State == ProgressState.Processing));
	}
}

public partial class SaveItem : ObservableObject
{
	public string Name { get; init; }
	public ObservableObject Item { get; init; }

	[ObservableProperty]
	private bool _IsModified = true;

	[ObservableProperty]
	private bool _IsSelected;
}

public class ProjectSaveItem : SaveItem, IRecipient<ProjectItemChangedMessage>
{
	public ProjectSaveItem(IMessenger messenger)
	{
		IMessengerExtensions.RegisterAll(messenger, this);
	}

	public void Receive(ProjectItemChangedMessage message)
	{
		// Any project item change flags the entry again, even after it was saved.
		IsModified = true;
	}
}
