/*
 * Progress item for generating a PDF preview; Description maps the current State to a localized
 * processing, success, failure or cancelled text, and any other state gives an empty string. The
 * base is built from the messenger alone, with no cancellation manager.
 */
using CommunityToolkit.Mvvm.Messaging;

using INPUT.Lib.Utilities;
using INPUT.Properties;

namespace INPUT.ViewModels.CourtProject;

public class PreviewPdfJob(ILocalizer stringLocalizer, IMessenger messenger) : ProgressItem(messenger)
{
    /// <summary>
    /// Throwing at construction keeps Description from ever dereferencing a null localizer.
    /// </summary>
    private ILocalizer StringLocalizer { get; } = stringLocalizer ?? throw new ArgumentNullException(nameof(stringLocalizer));
    public override string Description => State switch
    {
        ProgressState.Processing => StringLocalizer.GetString(LocalizationKey.MainWindow_Dialog_GeneratingPdfPreview_Text),
        ProgressState.Success => StringLocalizer.GetString(LocalizationKey.MainWindow_Dialog_GeneratingPdfPreview_Succeeded_Text),
        ProgressState.Failure => StringLocalizer.GetString(LocalizationKey.MainWindow_Dialog_GeneratingPdfPreview_Failed_Text),
        ProgressState.Cancelled => StringLocalizer.GetString(LocalizationKey.MainWindow_Dialog_GeneratingPdfPreview_Cancel_Text),
        _ => string.Empty,
    };
}
