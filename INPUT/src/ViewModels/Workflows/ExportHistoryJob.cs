/*
 * A progress item for exporting workflow history, showing a localized description picked from its
 * current state; unlike workflow execution it passes no cancellation manager to its base.
 */
using INPUT.Properties;
using CommunityToolkit.Mvvm.Messaging;

namespace INPUT.ViewModels.Workflows;

public class ExportHistoryJob : ProgressItem
{
    private ILocalizer StringLocalizer { get; }

    public ExportHistoryJob(ILocalizer stringLocalizer, IMessenger messenger) : base(messenger)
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
        ProgressState.Processing => StringLocalizer.GetString(LocalizationKey.CommandHandlers_Generating_Workflow_History),
        ProgressState.Success    => StringLocalizer.GetString(LocalizationKey.CommandHandlers_Generating_Workflow_History_Success),
        ProgressState.Failure    => StringLocalizer.GetString(LocalizationKey.CommandHandlers_Generating_Workflow_History_Failure),
        ProgressState.Cancelled  => StringLocalizer.GetString(LocalizationKey.CommandHandlers_Generating_Workflow_History_Cancelled),
        _ => string.Empty
    };
}
