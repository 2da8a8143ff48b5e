using Norderio.Partner.Api.Client.Cases.Model;
using Norderio.Partner.Api.Client.Evidence.Model;
using Norderio.Partner.Api.Client.Users.Model;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using INPUT.Authentication;
using INPUT.Converters;
using INPUT.Localization;
using INPUT.Lib.Extensions;
using INPUT.Lib.Utilities;
using INPUT.Properties;
using Microsoft.Extensions.Logging;

namespace INPUT.ViewModels.Cases;

public partial class CaseListViewModel : ObservableObject
{
	public async Task LoadCasesAsync(int page, CancellationToken cancellationToken = default)
	{
		IsLoading = true;
		var token = CancellationManager.GetNextToken(cancellationToken: cancellationToken);

		// get current auth ctx
		AuthResult? authResult = await AuthenticationProvider.GetAuthResult(token)
			.ConfigureAwait(false);

		// ensure we have at least an agency id
		if (authResult is null || !authResult.AgencyId.HasValue)
		{
			// No request is sent here, but the loading flags below are still updated.
			ErrorMessage = StringLocalizer.GetString(LocalizationKey.CaseList_Unauthenticated_Text);
		}
		else
		{
			try
			{
				// Pages are 1-based: page 3 with a PageSize of 20 skips the first 40 cases.
				int offset = PageSize * (page - 1);

				ListCases200Response? casesResponse = await PartnerClient.Cases.Discover
					.ListCasesAsync(authResult.AgencyId.Value,
						searchPhrase: SearchText,
						enableTotalCountAnalytics: "false",
						limit: PageSize,
						offset: offset,
						cancellationToken: token)
					.ConfigureAwait(false);

				// set count details
				if (casesResponse is not null && casesResponse.Meta is not null)
				{
					var totalCount = casesResponse.Meta.Count;
					var limit = casesResponse.Meta.Limit;
					var offsetVal = casesResponse.Meta.Offset;

					// Round up so a partial last page counts as a page: 45 cases with a limit of
					// 20 give 3 pages.
					_TotalPages = (int)Math.Ceiling((double)totalCount / limit);
					
					// The page number is 1-based and taken from the server's offset, not the
					// requested page: offset 40 with limit 20 gives page 3.
					_CurrentPage = (int)Math.Ceiling((double)offsetVal / limit) + 1;
				}

				if (casesResponse is not null && casesResponse.Data is not null)
				{
					foreach (var caseData in casesResponse.Data)
					{
						// Once cancelled, items already added stay in Cases and no more are added.
						if (token.IsCancellationRequested)
						{
							break;
						}
						var item = new CaseListItemViewModel(caseData.Id, caseData.Attributes);
						Cases.Add(item);
					}
					LoadOwners(authResult.AgencyId.Value, casesResponse, token);
				}
			}
			catch (Exception ex)
			{
				Log.ErrorLoadingCaseListForAgency(Logger, authResult.AgencyId.Value, ex);
				ErrorMessage = StringLocalizer.GetString(LocalizationKey.CaseList_FailedToLoad_Text);
			}
		}

		// If the response had no Meta, the page counters keep their values from the previous load,
		// so this flag reflects that load.
		AllCasesLoaded = _CurrentPage == _TotalPages;
		IsLoading = false;
	}

	private async Task LoadOwners(Guid agencyId, ListCases200Response casesResponse, CancellationToken cancellationToken)
	{
		// Get the list of users for the agency
		var usersResponse =
			await PartnerClient.Users.InternalUsers.ListUsersAsync(agencyId, cancellationToken: cancellationToken)
				.ConfigureAwait(false);

		// Map users dictionary by user ID
		var usersDict = usersResponse.Data
			.ToDictionary(u => u.Id, u => u.Attributes);

		var externalUsersResponse =
			await PartnerClient.Users.ExternalUsers.UsersExternalAsync(tenantId: agencyId,
					cancellationToken: cancellationToken)
				.ConfigureAwait(false);
		// The key pairs organization id with user id. Every external user's Userid must parse as a
		// Guid and exist in usersDict with an OrganizationId, or this lookup throws.
		var externalUsersDict = externalUsersResponse.Data
			.ToDictionary(
				u => (usersDict[Guid.Parse(u.Attributes.Userid)].OrganizationId!.Value,
					Guid.Parse(u.Attributes.Userid)),
				u => u.Attributes.Username);

		foreach (var caseItem in casesResponse.Data)
		{
			// only load owner if the case is not in Draft state
			if (caseItem.Attributes.State == CaseState.Draft ||
			    caseItem.Attributes.State == CaseState.DraftMerged)
			{
				continue;
			}

			// Match case owner with user by ID+OrgID
			var owner = Cases.SingleOrDefault(c => c.Id == caseItem.Id);
			if (owner is null)
			{
				continue;
			}

			// An owner with no internal or external user match is shown with an empty name.
			var preferredUserExternalName = string.Empty;
			var userInternal = usersDict.GetValueOrDefault(caseItem.Attributes.CurrentOwnerId);
			if (userInternal is not null)
			{
				preferredUserExternalName = externalUsersDict.GetValueOrDefault(
					(userInternal.OrganizationId!.Value, caseItem.Attributes.CurrentOwnerId)) ??
				                            string.Empty;
			}

			owner.UserEmail = preferredUserExternalName;
		}
	}

	public async Task LoadCaseEvidenceAsync(GetCase200ResponseData userCase, Guid agencyId)
	{
		try
		{
			Dictionary<Guid, ListEvidence200ResponseDataInner> loadedEvidence = await (await PartnerClient
					.Evidence.Public.ListEvidenceAsync(agencyId, filterCaseId: userCase.Id))
				.ToDictionaryAsync(evidence => evidence.Id, evidence => evidence);

			// render evidence items
			var rootFolder = FolderFactory();
			// The root folder holds evidence directly attached to the case; real folders are added
			// after it.
			rootFolder.Initialize(String.Empty, StringLocalizer.GetString(LocalizationKey.CaseList_Header_Text));

			foreach (ListEvidence200ResponseDataInner evidenceData in loadedEvidence.Values)
			{
				CaseEvidenceViewModel evidenceVm = EvidenceFactory(userCase, agencyId, evidenceData);
				rootFolder.Children.Add(evidenceVm);
			}

			CaseItems.Add(rootFolder);

			// render folder items
			ListFolders200Response folders = await PartnerClient.Cases.Discover
				.ListFoldersAsync(agencyId, userCase.Id)
				.ConfigureAwait(false);

			IEnumerable<CaseFolderViewModel> folderVms = await GetRecursiveCaseFolders(folders.Data);
			CaseItems.AddRange(folderVms);
		}
		catch (Exception ex)
		{
			string titleStr = StringLocalizer.GetString(LocalizationKey.Dialog_ErrorTitle_Text);
			string messageStr =
				StringLocalizer.GetString(LocalizationKey.CaseList_ErrorRetrievingCaseEvidence_Text,
					userCase.Attributes.Title);
			Log.ErrorRetrievingCaseEvidence(Logger, userCase.Id.ToString(), agencyId.ToString(), ex);
			await DialogService.ShowMessageAsync(titleStr, messageStr);
			// The root folder may already be in CaseItems, so the selection and items are cleared
			// to avoid a half-built tree.
			ActiveCase = null;
			CaseItems.Clear();
		}
	}
}
