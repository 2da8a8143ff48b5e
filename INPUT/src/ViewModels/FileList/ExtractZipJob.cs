/*
 * Represents a zip extraction as a ProgressItem and supplies only a localized description that
 * changes with the base class state.
 */
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Lib.Utilities;
using INPUT.Properties;

namespace INPUT.ViewModels.FileList;

public class ExtractZipJob : ProgressItem
{
    public ExtractZipJob(ILocalizer stringLocalizer,
        IMessenger messenger,
        CancellationManager cancellation)
        : base(messenger, cancellation)
    {
        // A null localizer is rejected at construction, before Description can use it.
        ArgumentNullException.ThrowIfNull(stringLocalizer);
        StringLocalizer = stringLocalizer;
    }

    private ILocalizer StringLocalizer { get; }

    /// <summary>
    /// Processing, Success, Failure and Cancelled each have a key. Any other state yields an empty
    /// string.
    /// </summary>
    public override string Description => State switch
    {
        ProgressState.Processing => StringLocalizer.GetString(LocalizationKey.FileList_ExtractZip_Text),
        ProgressState.Success => StringLocalizer.GetString(LocalizationKey.FileList_ExtractZip_Success_Text),
        ProgressState.Failure => StringLocalizer.GetString(LocalizationKey.FileList_ExtractZip_Failed_Text),
        ProgressState.Cancelled => StringLocalizer.GetString(LocalizationKey.FileList_ExtractZip_Cancel_Text),
        _ => string.Empty
    };
}
