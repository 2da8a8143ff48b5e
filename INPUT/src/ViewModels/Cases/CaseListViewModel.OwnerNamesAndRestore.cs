using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using INPUT.Localization;
using INPUT.Properties;
using INPUT.Services;

namespace INPUT.ViewModels.Cases;

public partial class CaseListViewModel : ObservableObject
{
    /// <summary>
    /// Fills each listed case's Owner text for one page: agency staff resolve locally, other owners
    /// go in one batched external lookup, and anything unresolved shows the localized load-error
    /// text. Never throws for lookup failures; both calls are logged and fall back.
    /// </summary>
    public async Task LoadOwnerExternalNamesAsync(Guid agencyId, CancellationToken cancellationToken, Norderio.Partner.Api.Client.Cases.Model.ListCases200Response casesResponse)
    {
        // Cache the agency users at page load (avoids duplicate API calls)
        Norderio.Partner.Api.Client.Users.Model.ListUsers200Response? agencyUsers;
        try
        {
            agencyUsers = await PartnerClient.Users.Discover.ListUsersAsync(agencyId, cancellationToken: cancellationToken).ConfigureAwait(false);
        }
        catch (Exception e)
        {
            // A failed staff fetch is not fatal: with agencyUsers null every owner is treated as
            // external, so the page still gets names from the batch call or the error text.
            Log.ErrorLoadingUsersForAgency(Logger, agencyId, e);
            agencyUsers = null;
        }
        // The set and the dictionary are built from the same list; ToDictionary throws if two
        // users share an Id, so the list is assumed to hold unique ids.
        var agencyUserIds = agencyUsers?.Data?.Select(u => u.Id).ToHashSet() ?? new HashSet<Guid>();
        var agencyUserAttributesById = agencyUsers?.Data?.ToDictionary(u => u.Id, u => u.Attributes) ?? new Dictionary<Guid, Norderio.Partner.Api.Client.Users.Model.ListUsers200ResponseDataInnerAttributes>();

        // Cache of external owner names, filled with placeholder values
        var ownerExternalAgencies = new Dictionary<(Guid externalAgency, Guid owner), string>();
        var externalLookups = new List<Norderio.Partner.Api.Client.Users.Model.UsersExternalRequestDataInner>();

        // Build the lookups request (now one call for the page instead of one per case)
        foreach (var @case in casesResponse.Data)
        {
            var ownerIdString = @case.Attributes.Owner.Id;
            // Cases whose owner id is missing or not a Guid get no lookup, and the apply pass
            // below skips them too, so their Owner stays unchanged.
            if (ownerIdString is null || !Guid.TryParse(ownerIdString, out var ownerId))
            {
                continue;
            }

            // If the owner is an internal agency user, we can resolve the name from the client-side cache for agencyUsers
            if (agencyUserIds.Contains(ownerId))
            {
                continue;
            }

            // Otherwise, we need to resolve the agency from the owner's relationships and do a lookup request to get the name.
            var agencyIdString = @case.Attributes.Owner.Relationships?.Agency?.Data?.Id;
            // An external owner without a parseable agency id cannot be looked up; the apply pass
            // then leaves the error text for that case.
            if (agencyIdString is null || !Guid.TryParse(agencyIdString, out var externalAgencyId))
            {
                continue;
            }

            var lookupKey = (externalAgencyId, ownerId);
            // Several cases sharing one owner in one agency produce a single lookup entry, so the
            // request holds each (agency, owner) pair once.
            if (!ownerExternalAgencies.ContainsKey(lookupKey))
            {
                // The placeholder is stored before the request so that any pair the response omits
                // or that fails to parse still maps to the error text.
                ownerExternalAgencies[lookupKey] = StringLocalizer.GetString(LocalizationKey.CaseList_OwnerNameLoadError_Text); // default to generic error message in case something goes wrong with the lookup request

                externalLookups.Add(new Norderio.Partner.Api.Client.Users.Model.UsersExternalRequestDataInner(
                        id: ownerId.ToString(),
                        attributes: new Norderio.Partner.Api.Client.Users.Model.UsersExternalRequestDataInnerAttributes(agencyId: externalAgencyId.ToString())));
            }
        }

        // Do the lookup request (one call for all owners that we can't resolve from agencyUsers, instead of one per case).
        if (externalLookups.Count > 0)
        {
            try
            {
                var usersExternalRequest = new Norderio.Partner.Api.Client.Users.Model.UsersExternalRequest(externalLookups);
                var externalUsersResponse = await PartnerClient.Users.Discover.UsersExternalAsync(agencyId, usersExternalRequest, cancellationToken).ConfigureAwait(false);

                // A null Data is treated as an empty result; every placeholder then stays.
                var externalUsers = externalUsersResponse.Data ?? [];

                // Cache the resolved names
                foreach (var externalUser in externalUsers)
                {
                    var attrs = externalUser.Attributes;
                    if (attrs is null)
                    {
                        continue;
                    }
                    if (!Guid.TryParse(externalUser.Id, out var ownerId))
                    {
                        continue;
                    }
                    // The response's Domain is read as the owner's agency id, so the key matches
                    // the (externalAgencyId, ownerId) pair built from the case's relationships.
                    if (!Guid.TryParse(attrs.Domain, out var externalAgencyId))
                    {
                        continue;
                    }

                    var ownerDisplayName = GetUserDisplayName(attrs);
                    // A null display name keeps the placeholder rather than overwriting it.
                    if (ownerDisplayName != null)
                    {
                        ownerExternalAgencies[(externalAgencyId, ownerId)] = ownerDisplayName;
                    }
                }
            }
            catch (Exception e)
            {
                // Any failure of the batch call, cancellation included, leaves all placeholders in
                // place instead of propagating.
                Log.ErrorLoadingExternalUsersForAgency(Logger, agencyId, e);
                // Keep placeholders
            }
        }

        // Apply cached or placeholder values to all cases in the page
        foreach (var @case in casesResponse.Data)
        {
            var ownerIdString = @case.Attributes.Owner.Id;
            if (ownerIdString is null || !Guid.TryParse(ownerIdString, out var ownerId))
            {
                continue;
            }

            // Default value
            var ownerDisplayName = StringLocalizer.GetString(LocalizationKey.CaseList_OwnerNameLoadError_Text);

            // Step 1: internal lookup on the available list
            if (agencyUserAttributesById.TryGetValue(ownerId, out var userAttrs))
            {
                // Found it in the client-side cache of agency users, so we can use that data to format the display name and skip the external lookup.
                ownerDisplayName = GetUserDisplayName(userAttrs);
            }
            else
            {
                // Only reached for owners not in the staff list; a case with no valid agency id
                // keeps the default error text.
                var agencyIdString = @case.Attributes.Owner.Relationships?.Agency?.Data?.Id;
                if (agencyIdString is not null && Guid.TryParse(agencyIdString, out var externalAgencyId))
                {
                    if (ownerExternalAgencies.TryGetValue((externalAgencyId, ownerId), out var cachedOwnerName))
                    {
                        ownerDisplayName = cachedOwnerName;
                    }
                }
            }

            // Finally apply it to the case
            var caseItem = Cases.FirstOrDefault(x => x.CaseId == @case.Id);
            // Cases in the response with no matching item in Cases are skipped.
            if (caseItem is not null)
            {
                caseItem.Owner = ownerDisplayName;
            }
        }
    }

    /// <summary>
    /// Returns only the Data part of the response; any exception from the client reaches the
    /// caller.
    /// </summary>
    public async Task<Norderio.Partner.Api.Client.Cases.Model.GetCase200ResponseData> GetCaseAsync(Guid agencyId, Guid caseId, CancellationToken cancellationToken)
    {
        var result = await PartnerClient.Cases.Core.GetCaseAsync(caseId, agencyId, expand: null, fields: null, cancellationToken: cancellationToken).ConfigureAwait(false);
        return result.Data;
    }

    public async Task RestoreEvidenceAsync(CaseEvidenceViewModel? caseEvidence)
    {
        // Only archived evidence with both ids present can be restored; any other
        // input returns without a dialog.
        if (caseEvidence is not null && caseEvidence.EvidenceStatus == Norderio.Partner.Api.Client.Evidence.Model.EvidenceStatus.ArchivedV2
            && caseEvidence.EvidenceId != null && caseEvidence.AgencyId != null)
        {
            var evidenceId = caseEvidence.EvidenceId.GetValueOrDefault();
            var agencyId = caseEvidence.AgencyId.GetValueOrDefault();

            var title = StringLocalizer.GetString(LocalizationKey.CaseList_RestoreDialog_Title);
            var message = StringLocalizer.GetString(LocalizationKey.CaseList_RestoreDialog_Text, caseEvidence.Name ?? string.Empty);
            // The restore request is sent only after the user picks the affirmative button;
            // cancelling changes nothing.
            var result = await DialogService.ShowMessageAsync(title, message, MahApps.Metro.Controls.Dialogs.MessageDialogStyle.AffirmativeAndNegative);

            if (result == MahApps.Metro.Controls.Dialogs.MessageDialogResult.Affirmative)
            {
                try
                {
                    // Restoring is sent as a "hydrate" action carrying just this one evidence id.
                    var hydrateRequest = new Norderio.Partner.Api.Client.Evidence.Model.HydrateEvidenceRequest(
                        new Norderio.Partner.Api.Client.Evidence.Model.HydrateEvidenceRequestData(
                            "hydrate",
                            new Norderio.Partner.Api.Client.Evidence.Model.HydrateEvidenceRequestDataAttributes([evidenceId])));

                    await PartnerClient.Evidence.Organize.HydrateEvidenceWithHttpInfoAsync(agencyId, hydrateRequest);
                    // The local status is set to Active only after the call returns without an
                    // exception, so a failure leaves the item still marked as archived.
                    caseEvidence.EvidenceStatus = Norderio.Partner.Api.Client.Evidence.Model.EvidenceStatus.Active;
                }
                catch (Norderio.Partner.Api.Client.Shared.ApiException e)
                {
                    Log.ErrorRestoringEvidence(Logger, caseEvidence.EvidenceId, caseEvidence.Name, e);

                    var errorTitle = StringLocalizer.GetString(LocalizationKey.CaseList_RestoreDialog_Title);
                    var errorMessage = StringLocalizer.GetString(LocalizationKey.CaseList_RestoreEvidenceFailed_Title, caseEvidence.Name ?? string.Empty);
                    await DialogService.ShowMessageAsync(errorTitle, errorMessage);
                }
            }
        }
    }
}
