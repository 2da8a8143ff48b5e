using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using Norderio.Partner.Api.Client.Cases.Model;
using Norderio.Partner.Api.Client.Evidence.Model;

using CommunityToolkit.Mvvm.ComponentModel;

namespace INPUT.ViewModels.Cases;

public partial class CaseListViewModel : ObservableObject
{
    /// <summary>
    ///     Depth-first walk of <paramref name="folder" />: every child is returned,
    ///     and the contents of nested folders follow directly after the folder itself.
    /// </summary>
    private static IEnumerable<CaseItemViewModel> EnumerateFolderItems(CaseFolderViewModel folder) {
        foreach (var item in folder.Children) {
            yield return item;

            // Folders are yielded before their contents, so a parent always precedes its
            // descendants.
            if (item is not CaseFolderViewModel nestedFolder) continue;

            foreach (var nested in EnumerateFolderItems(nestedFolder)) yield return nested;
        }
    }

    private async Task ImportEvidencesAsync(CancellationToken ct = default) {
        // Only checked evidence in the Active state is loaded; the rest is left untouched.
        await Parallel.ForEachAsync(AllCaseItems().OfType<CaseEvidenceViewModel>().Where(x => x.IsChecked is true && x.EvidenceStatus == EvidenceStatus.Active),
                                    async (vm, _) => await vm.FetchStreamingInfo());
    }

    private async IAsyncEnumerable<ListEvidence200ResponseDataInner> GetCaseEvidenceAsync(Guid agencyId, GetCase200ResponseData userCase, string? folderId = null) {
        int? total = null;
        var  count = 0;

        // A null total forces the first request before anything is known about the size.
        while (total is null || count < total) {
            // The running count is passed as the last argument, so each request continues after
            // the items already returned; the only filters set are the case id and, when given, the
            // folder id.
            var response = await PartnerClient.Evidence.Discover.ListEvidenceAsync(agencyId,
                                                                                   null, null, null, null, null, null, null,
                                                                                   null, null, null, null, null, null,
                                                                                   userCase.Id.ToString(),
                                                                                   folderId, null, null, null, null, null, null,
                                                                                   null,
                                                                                   count)
                                              .ConfigureAwait(false);

            // The total comes from the first page only and is kept for the rest of the walk, so
            // the loop stops once that many items have arrived or a page comes back empty.
            total ??= response.Meta.Count;
            count +=  response.Data.Count;

            if (response.Data.Count == 0) yield break;

            foreach (var e in response.Data) yield return e;
        }
    }
}
