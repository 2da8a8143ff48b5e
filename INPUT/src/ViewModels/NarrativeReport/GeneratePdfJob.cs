/*
 * Reports progress of PDF generation as a progress item whose text follows its state. The base
 * class takes the messenger and cancellation manager and holds State, and Description maps each
 * state to a localized message through the injected localizer.
 */
using CommunityToolkit.Mvvm.Messaging;

using INPUT.Lib.Utilities;
using INPUT.Properties;

namespace INPUT.ViewModels.NarrativeReport;

public class GeneratePdfJob : ProgressItem
{
    private ILocalizer StringLocalizer { get; }

    public GeneratePdfJob(ILocalizer stringLocalizer, IMessenger messenger, CancellationManager cancellation) : base(messenger, cancellation)
    {
        ArgumentNullException.ThrowIfNull(stringLocalizer);
        
        StringLocalizer = stringLocalizer;
    }

    /// <summary>
    /// Any state other than the four listed gives an empty string instead of a message.
    /// </summary>
    public override string Description => State switch
    {
        ProgressState.Processing => StringLocalizer.GetString(LocalizationKey.NarrativeReport_GeneratingPdf_Text),
        ProgressState.Success => StringLocalizer.GetString(LocalizationKey.NarrativeReport_GeneratingPdf_Success_Text),
        ProgressState.Failure => StringLocalizer.GetString(LocalizationKey.NarrativeReport_GeneratingPdf_Failed_Text),
        ProgressState.Cancelled => StringLocalizer.GetString(LocalizationKey.NarrativeReport_GeneratingPdf_Cancel_Text),
        _ => string.Empty,
    };
}
