/*
 * Tracks the export of a file selection as a ProgressItem; messaging and cancellation go to the
 * base class. The only addition is a localized description that follows the base state.
 */
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Lib.Utilities;
using INPUT.Properties;

namespace INPUT.ViewModels.FileList;

public class ExportFileSelectionJob : ProgressItem
{
    public ExportFileSelectionJob(ILocalizer stringLocalizer,
        IMessenger messenger,
        CancellationManager cancellation)
        : base(messenger, cancellation)
    {
        // A null localizer is rejected here, since Description would otherwise fail only when it
        // is read.
        ArgumentNullException.ThrowIfNull(stringLocalizer);
        StringLocalizer = stringLocalizer;
    }

    private ILocalizer StringLocalizer { get; }

    /// <summary>
    /// Processing, Success, Failure and Cancelled each read their own localized string. Any other
    /// state returns an empty string.
    /// </summary>
    public override string Description => State switch
    {
        ProgressState.Processing => StringLocalizer.GetString(LocalizationKey.FileListView_Exporting_Selection),
        ProgressState.Success => StringLocalizer.GetString(
            LocalizationKey.FileListView_Exporting_Selection_Success),
        ProgressState.Failure => StringLocalizer.GetString(
            LocalizationKey.FileListView_Exporting_Selection_Failure),
        ProgressState.Cancelled => StringLocalizer.GetString(
            LocalizationKey.FileListView_Exporting_Selection_Cancelled),
        _ => string.Empty
    };
}
