/*
 * Wraps a metadata export in a ProgressItem that receives the messenger and cancellation manager.
 * It overrides only the state-dependent, localized Description.
 */
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Lib.Utilities;
using INPUT.Properties;

namespace INPUT.ViewModels.FileList;

public class ExportMetadataJob : ProgressItem
{
    public ExportMetadataJob(ILocalizer stringLocalizer,
        IMessenger messenger,
        CancellationManager cancellation)
        : base(messenger, cancellation)
    {
        // A missing localizer fails fast here instead of when the description is first shown.
        ArgumentNullException.ThrowIfNull(stringLocalizer);
        StringLocalizer = stringLocalizer;
    }

    private ILocalizer StringLocalizer { get; }

    /// <summary>
    /// Each handled state maps to a key under CommandHandlers. States outside the four listed
    /// produce an empty string.
    /// </summary>
    public override string Description => State switch
    {
        ProgressState.Processing => StringLocalizer.GetString(LocalizationKey.CommandHandlers_Exporting_Metadata),
        ProgressState.Success => StringLocalizer.GetString(LocalizationKey.CommandHandlers_Exporting_Metadata_Success),
        ProgressState.Failure => StringLocalizer.GetString(LocalizationKey.CommandHandlers_Exporting_Metadata_Failed),
        ProgressState.Cancelled => StringLocalizer.GetString(
            LocalizationKey.CommandHandlers_Exporting_Metadata_Cancelled),
        _ => string.Empty
    };
}
