/*
 * Reports progress for an image sequence export, passing messaging and cancellation to
 * ProgressItem. Its description is a localized string chosen by the current state.
 */
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Lib.Utilities;
using INPUT.Properties;

namespace INPUT.ViewModels.FileList;

public class ExportImageSequenceJob : ProgressItem
{
    public ExportImageSequenceJob(ILocalizer stringLocalizer,
        IMessenger messenger,
        CancellationManager cancellation)
        : base(messenger, cancellation)
    {
        // A null localizer is rejected at construction rather than on the first Description read.
        ArgumentNullException.ThrowIfNull(stringLocalizer);
        StringLocalizer = stringLocalizer;
    }

    private ILocalizer StringLocalizer { get; }

    /// <summary>
    /// There are four localization keys, one for each handled state. Any state not listed yields an
    /// empty description.
    /// </summary>
    public override string Description => State switch
    {
        ProgressState.Processing => StringLocalizer.GetString(LocalizationKey.FileListView_ImageSequence_Selection),
        ProgressState.Success => StringLocalizer.GetString(
            LocalizationKey.FileListView_ImageSequence_Selection_Success),
        ProgressState.Failure => StringLocalizer.GetString(
            LocalizationKey.FileListView_ImageSequence_Selection_Failure),
        ProgressState.Cancelled => StringLocalizer.GetString(
            LocalizationKey.FileListView_ImageSequence_Selection_Cancelled),
        _ => string.Empty
    };
}
