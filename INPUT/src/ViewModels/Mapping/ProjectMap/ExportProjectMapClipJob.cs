/*
 * Progress item for exporting a project map clip, whose only added behaviour is a localized
 * description chosen from its current state.
 */
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Lib.Utilities;
using INPUT.Properties;

namespace INPUT.ViewModels.Mapping.ProjectMap;

public class ExportProjectMapClipJob(ILocalizer stringLocalizer, IMessenger messenger, CancellationManager cancellation) : ProgressItem(messenger, cancellation) {
    private ILocalizer StringLocalizer { get; } = stringLocalizer;

    /// <summary>
    /// Cancelled reuses the in-progress text rather than a message of its own, and any state not
    /// listed here shows an empty description.
    /// </summary>
    public override string Description => State switch {
        ProgressState.Processing => StringLocalizer.GetString(LocalizationKey.ProjectMap_ExportClip_Text),
        ProgressState.Success    => StringLocalizer.GetString(LocalizationKey.ProjectMap_ExportClip_Success_Text),
        ProgressState.Failure    => StringLocalizer.GetString(LocalizationKey.ProjectMap_ExportClip_Failed_Text),
        ProgressState.Cancelled  => StringLocalizer.GetString(LocalizationKey.ProjectMap_ExportClip_Text),
        _ => string.Empty
    };
}
