/*
 * Progress item for generating a court package; Description picks a localized message from the
 * current State, and any state without a case gives an empty string. The CancellationManager goes
 * to the base so this job can be cancelled.
 */
using CommunityToolkit.Mvvm.Messaging;

using INPUT.Lib.Utilities;
using INPUT.Properties;

namespace INPUT.ViewModels.CourtProject;

public class ExportCourtJob(ILocalizer stringLocalizer,
    IMessenger messenger, CancellationManager cancellation) : ProgressItem(messenger, cancellation)
{
    /// <summary>
    /// A null localizer fails here at construction rather than later, when Description is first
    /// read.
    /// </summary>
    private ILocalizer StringLocalizer { get; } = stringLocalizer ?? throw new ArgumentNullException(nameof(stringLocalizer));
    public override string Description => State switch
    {
        ProgressState.Processing => StringLocalizer.GetString(LocalizationKey.MainWindow_Dialog_GeneratingCourtPackage_Text),
        ProgressState.Success => StringLocalizer.GetString(LocalizationKey.MainWindow_Dialog_GeneratingCourtPackage_Success_Text),
        ProgressState.Failure => StringLocalizer.GetString(LocalizationKey.MainWindow_Dialog_GeneratingCourtPackage_Failure_Text),
        ProgressState.Cancelled => StringLocalizer.GetString(LocalizationKey.MainWindow_Dialog_GeneratingCourtPackage_Cancelled_Text),
        _ => string.Empty,
    };
}
