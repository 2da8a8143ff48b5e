/*
 * Loads one page of the signed-in agency's cases into the case list, and builds the evidence and
 * folder tree for a chosen case. LoadCasesAsync reads the auth context, asks for one page filtered
 * by SearchText, updates the page counters from the response metadata, adds the items and then
 * loads owner names. LoadCaseEvidenceAsync fetches the whole case's evidence once into a
 * dictionary keyed by id. It places all of it under a root folder, then walks the folders
 * recursively, reusing those entries for each folder. Errors are logged, and are shown either as
 * ErrorMessage or as a dialog.
 */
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
	public async Task LoadCasesAsync(int page = 1, CancellationToken cancellationToken = default)
	{
		IsLoading = true;
		// The token is linked to the caller's token, and it is checked while items are being
		// added.
		var token = CancellationManager.GetNextToken(linkedToken: cancellationToken);

		// get current auth ctx
		AuthResult? authResult = await AuthenticationProvider.GetAuthResult(token)
			.ConfigureAwait(false);

		// ensure we have at least an agency id
		if (authResult is null || !authResult.AgencyId.HasValue)
		{
			ErrorMessage = StringLocalizer.GetString(LocalizationKey.CaseList_Unauthenticated_Text);
		}
		else
		{
			try
			{
				// Pages are 1-based, so with a PageSize of 20, page 1 gives offset 0 and page 3
				// gives offset 40.
				int offset = PageSize * (page - 1);

				ListCases200Response? casesResponse = await PartnerClient.Cases.Discover
					.ListCasesAsync(authResult.AgencyId.Value,
						caseTitle: SearchText,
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

					// With a count of 45 and a limit of 20, 45/20 = 2.25 rounds up to 3 pages.
					_TotalPages = (int)Math.Ceiling((double)totalCount / limit);
					
					// With an offset of 40 and a limit of 20, the result is 2 + 1, which is page
					// 3.
					_CurrentPage = (int)Math.Ceiling((double)offsetVal / limit) + 1;
				}

				if (casesResponse is not null && casesResponse.Data is not null)
				{
					foreach (var caseData in casesResponse.Data)
					{
						// If cancellation is requested, items that were already added stay in
						// Cases.
						if (token.IsCancellationRequested)
						{
							break;
						}
						var item = new CaseListItemViewModel(caseData.Id, caseData.Attributes);
						Cases.Add(item);
					}
					await LoadOwnerExternalNamesAsync(authResult.AgencyId.Value, token, casesResponse).ConfigureAwait(false);
				}
			}
			catch (Exception ex)
			{
				Log.ErrorLoadingCaseListForAgency(Logger, authResult.AgencyId.Value, ex);
				ErrorMessage = StringLocalizer.GetString(LocalizationKey.CaseList_FailedToLoad_Text);
			}
		}

		// If auth fails or no metadata arrives, this compares the page values left over from an
		// earlier load.
		AllCasesLoaded = _CurrentPage == _TotalPages;
		IsLoading = false;
	}

	public async Task LoadCaseEvidenceAsync(GetCase200ResponseData userCase, Guid agencyId)
	{
		try
		{
			// Keying by id lets the folder walk below look up evidence data without fetching it
			// again.
			Dictionary<string, ListEvidence200ResponseDataInner> loadedEvidence = await GetCaseEvidenceAsync(agencyId, userCase)
				.ToDictionaryAsync(evidence => evidence.Id, evidence => evidence);

			// render evidence items
			var rootFolder = FolderFactory();
			// The root folder has an empty id and lists every piece of the case's evidence,
			// whether or not it is also in a folder.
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

			// Each folder gets the case evidence listed under it, then its sub-folders, so evidence
			// comes before child folders.
			async Task<IEnumerable<CaseFolderViewModel>> GetRecursiveCaseFolders(List<ListFolders200ResponseDataInner> caseFolders)
			{
				var result = new List<CaseFolderViewModel>();
				foreach (ListFolders200ResponseDataInner folder in caseFolders)
				{
					var folderVm = FolderFactory();
					folderVm.Initialize(folder.Id, folder.Attributes.Name);

					await foreach (var evidence in GetCaseEvidenceAsync(agencyId, userCase, folder.Id).ConfigureAwait(false))
					{
						// Folder entries that are missing from the case-wide list are skipped.
						if (loadedEvidence.TryGetValue(evidence.Id, out var evidenceData))
						{
							folderVm.Children.Add(EvidenceFactory(userCase, agencyId, evidenceData));
						}
					}

					var subFolders = await PartnerClient.Cases.Discover
						.ListFoldersAsync(agencyId, userCase.Id, folder.Id)
						.ConfigureAwait(false);
					// Each folder, including leaf folders, costs one ListFoldersAsync call, and
					// the recursion depth follows the folder nesting.
					folderVm.Children.AddRange(await GetRecursiveCaseFolders(subFolders.Data).ConfigureAwait(false));
					result.Add(folderVm);
				}

				return result;
			}
		}
		catch (Exception ex)
		{
			string titleStr = StringLocalizer.GetString(LocalizationKey.Dialog_ErrorTitle_Text);
			string messageStr =
				StringLocalizer.GetString(LocalizationKey.CaseList_ErrorRetrievingCaseEvidence_Text,
					userCase.Attributes.Title);
			Log.ErrorRetrievingCaseEvidence(Logger, userCase.Id.ToString(), agencyId.ToString(), ex);
			await DialogService.ShowMessageAsync(titleStr, messageStr);
			// Clearing CaseItems removes any partly built tree that was added before the failure.
			ActiveCase = null;
			CaseItems.Clear();
		}
	}
}
