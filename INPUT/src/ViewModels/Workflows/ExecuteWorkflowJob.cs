/*
 * A progress item for running a workflow, passing the messenger and cancellation manager to
 * ProgressItem and showing a localized description picked from its current state.
 */
using INPUT.Properties;
using CommunityToolkit.Mvvm.Messaging;

namespace INPUT.ViewModels.Workflows;

public class ExecuteWorkflowJob : ProgressItem
{
    private ILocalizer StringLocalizer { get; }

    public ExecuteWorkflowJob(ILocalizer stringLocalizer, IMessenger messenger, Lib.Utilities.CancellationManager cancellation) : base(messenger, cancellation)
    {
        // Rejecting a null localizer here means Description never dereferences null.
        if (stringLocalizer is null) throw new ArgumentNullException(nameof(stringLocalizer));

        StringLocalizer = stringLocalizer;
    }

    /// <summary>
    /// Any state other than the four listed yields an empty string.
    /// </summary>
    public override string Description => State switch
    {
        ProgressState.Processing => StringLocalizer.GetString(LocalizationKey.Workflow_ExecuteWorkflow_Executing),
        ProgressState.Success    => StringLocalizer.GetString(LocalizationKey.Workflow_ExecuteWorkflow_Executing_Success),
        ProgressState.Failure    => StringLocalizer.GetString(LocalizationKey.Workflow_ExecuteWorkflow_Executing_Failure),
        ProgressState.Cancelled  => StringLocalizer.GetString(LocalizationKey.Workflow_ExecuteWorkflow_Executing_Cancelled),
        _ => string.Empty
    };
}
