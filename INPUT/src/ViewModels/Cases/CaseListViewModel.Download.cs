/*
 * Collects the checked, active evidence from the case tree, loads streaming info for each in
 * parallel, then sends the top-level folders that still have child nodes in a download message.
 * Telemetry records the selected count before any fetch starts.
 */
using System.Collections;
using System.Globalization;
using System.Windows.Controls;
using Norderio.Partner.Api.Client.Evidence.Model;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Services;

namespace INPUT.ViewModels.Cases;

public partial class CaseListViewModel : ObservableObject
{
    /// <summary>
    /// Yields each top-level item, followed by whatever FlattenCaseItems returns for it when it is
    /// a folder, so nested evidence is included.
    /// </summary>
    private IEnumerable<CaseItemViewModel> AllCaseItems()
    {
        foreach (var item in CaseItems)
        {
            yield return item;

            if (item is CaseFolderViewModel folder)
            {
                foreach (var child in FlattenCaseItems(folder))
                {
                    yield return child;
                }
            }
        }
    }

    private async Task DownloadCaseFilesAsync()
    {
        var evidences = AllCaseItems().OfType<CaseEvidenceViewModel>()
            .Where(x => x is { IsChecked: true, EvidenceStatus: EvidenceStatus.Active })
            .ToList();
        Telemetry.TrackEvent(TelemetryEvents.CaseListDownload, new Dictionary<string, string>
        {
            { "evidenceCount", evidences.Count.ToString(CultureInfo.InvariantCulture) }
        });

        // The fetches run concurrently, and the folder nodes below are built only after every
        // fetch has completed.
        await Parallel.ForEachAsync(evidences, async (e, ct) =>
        {
            await e.FetchStreamingInfo().ConfigureAwait(false);
        }).ConfigureAwait(false);

        // Only top-level folders are mapped; nodes with no children are dropped, so the sent list
        // may be empty.
        var downloadableCasesFolders = CaseItems.OfType<CaseFolderViewModel>()
            .Select(ToFileGroupInputNode)
            .Where(x => x.Children.Count > 0)
            .ToList();
        Messenger.Send(new DownloadPartnerEvidenceMessage(downloadableCasesFolders));
    }
}
