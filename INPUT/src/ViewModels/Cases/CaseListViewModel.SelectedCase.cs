/*
 * Loads the case picked in the list: it checks the selection and the agency from authentication,
 * fetches the case from the partner API, swaps the active case and its items, then loads evidence
 * and resubscribes the items. IsLoading stays raised for the run and is cleared on each return
 * path.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using INPUT.Authentication;
using INPUT.Lib.Extensions;
using INPUT.Models;
using Norderio.Partner.Api.Client.Cases;
using Norderio.Partner.Api.Client.Cases.Model;
using Norderio.Partner.Api.Client.Evidence;
using INPUT.Common.Models;
using System.Threading.Tasks;

namespace INPUT.ViewModels.Cases;

public partial class CaseListViewModel : ObservableObject
{
    /// <summary>
    /// Yields null instead of throwing when the response is null or an ApiException occurs, logging
    /// the case and agency ids; other exceptions propagate.
    /// </summary>
    private async Task<GetCase200ResponseData?> RetrieveSelectedCase(Guid agencyId, Guid caseId)
    {
        try
        {
            var response = await PartnerClient.Cases.Discover.GetCaseAsync(
                agencyId, caseId
                , CancellationToken.None).ConfigureAwait(false);

            if (response is not null)
            {
                return response.Data;
            }

            Log.FailedLoadingSelectedCase(Logger,
                caseId.ToString(), agencyId.ToString());
        }
        catch (Norderio.Partner.Api.Client.Shared.ApiException norderioEx)
        {
             Log.ErrorLoadingSelectedCase(Logger,
                caseId.ToString(), agencyId.ToString(), norderioEx);
        }

        return null;
    }

    private async Task LoadSelectedCaseAsync()
    {
        SelectingCase = false;
        IsLoading = true;

        var selectedCase = SelectedCase;
        // The pattern rejects a missing selection and extracts the non-null case id in one test.
        if (selectedCase is null || selectedCase.CaseId is not Guid caseId)
        {
            IsLoading = false;
            return;
        }

        var authResult = await AuthenticationProvider
            .GetAuthResult(CancellationToken.None)
            .ConfigureAwait(false);

        // Without an agency id no request can be made, so the previous active case and its items
        // stay untouched.
        if (authResult?.AgencyId is not Guid agencyId)
        {
            IsLoading = false;
            return;
        }

        var caseAssets = await RetrieveSelectedCase(agencyId, caseId).ConfigureAwait(false);

        // Old items are unsubscribed before the list is cleared; if the fetch failed, the new case
        // stays active with an empty list.
        ActiveCase = selectedCase;
        AllCaseItems().ForEach(UnsubscribeActiveCaseItem);
        CaseItems.Clear();

        if (caseAssets is null)
        {
            IsLoading = false;
            return;
        }

        await LoadCaseEvidenceAsync(caseAssets, agencyId).ConfigureAwait(false);
        AllCaseItems().ForEach(x => x.State.IsVisible = true);
        AllCaseItems().ForEach(SubscribeActiveCaseItem);

        IsLoading = false;
    }
}
