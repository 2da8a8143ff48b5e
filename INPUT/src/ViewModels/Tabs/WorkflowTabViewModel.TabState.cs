/*
 * Holds tab-level state for the workflow tab view model: a recently used workflow list, a reset of
 * the new-history counter when the History tab opens, cross-thread binding for the workflow
 * collection, and an overwrite prompt handed to the dialog service.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Data;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Messages;
using INPUT.Services;
using INPUT.ViewModels.Nodes;
using INPUT.ViewModels.Workflows;
using INPUT.Views.Diagram;
using Newtonsoft.Json;
using NLog;
using INPUT.Lib.Execution;
using INPUT.ViewModels.Dialogs;

namespace INPUT.ViewModels.Tabs;

public partial class WorkflowTabViewModel : ObservableRecipient, IDiagramDataSource,
    IRecipient<WorkflowsLoadedMessage>,
    IRecipient<DuplicateNodeMessage>,
    IRecipient<ProjectLoadedMessage>,
    IRecipient<LoadWorkflowMessage>,
    IRecipient<WorkflowPathsDroppedMessage>,
    IRecipient<InputRemovedMessage>,
    IRecipient<SaveAsWorkflowMessage>
{
    private static Logger Logger { get; } = LogManager.GetCurrentClassLogger();

    /// <summary>
    /// The toolkit generator turns this field into a RecentlyUsedWorkflows property that raises
    /// change notifications; it starts empty.
    /// </summary>
    [ObservableProperty]
    private ObservableCollection<WorkflowViewModel> _RecentlyUsedWorkflows = [];

    /// <summary>
    /// Generated hook that runs after SelectedTab changes.
    /// </summary>
    partial void OnSelectedTabChanged(WorkflowTab oldValue, WorkflowTab newValue)
    {
        if (newValue == WorkflowTab.History)
            NewHistoryCount = 0;
    }
    private void UpdateWorkflowInhibitors()
    {
        // Lets WPF bindings read _Workflows while other threads change it, locking on the object
        // passed in, which is new on each call.
        BindingOperations.EnableCollectionSynchronization(_Workflows, new object());
    }

    private Task<FileConflictStrategy?> PromptToOverwriteFile()
    {
        // pass the localizer into the service extension method
        return _DialogService.PromptToOverwriteFile(_StringLocalizer);
    }

}
