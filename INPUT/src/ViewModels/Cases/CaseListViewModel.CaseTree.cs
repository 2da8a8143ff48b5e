using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Data;
using Norderio.Partner.Api.Client.Cases.Model;
using CommunityToolkit.Mvvm.ComponentModel;
using INPUT.Services;
using ListEvidence200ResponseDataInner = Norderio.Partner.Api.Client.Evidence.Model.ListEvidence200ResponseDataInner;
using Norderio.Partner.Api.Client;

namespace INPUT.ViewModels.Cases;

/// <summary>
/// View model for the case tree, containing the list of case items and the folder view model for a specific case.
/// </summary>
public partial class CaseListViewModel(
   ILog log,
   INPUT.Models.ManageForcesModal.Interface.IManageForcesModal manageForcesModal,
   INPUT.Models.CaseLabels.Interface.IManageTagsModel manageTagsModel,
   Func<WorkspaceState> workspaceStateFactory,
   Func<IPartnerClient> partnerClientFactory,
   Func<string, string, Models.Contracts.Separation.ICaseDataDecryptor> caseDataDecryptorFactory,
   FolderFactory folderFactory,
   EvidenceFactory evidenceFactory,
   IFolderClipboard folderClipboard
) : ObservableObject
{
   string? savedSearch;

   /// <summary>
   /// The list of case items (and case items' case folders)
   /// </summary>
   public ICollectionView FilteredCases {
      [MethodImpl(MethodImplOptions.AggressiveInlining)]
      get; private set => Set(ref field, value);
   } = null!;



   /// <summary>
   /// The list of case items (and case items' case folders)
   /// </summary>
   public ObservableCollection<CaseItemViewModel> Cases {
      [MethodImpl(MethodImplOptions.AggressiveInlining)]
      get; private set => Set(ref field, value);
   } = [];



   /// <summary>
   /// Enumerate all case items and their case folders.
   /// </summary>
   public IEnumerable<CaseItemViewModel> GetAllCaseItems() {
      // Yields each case before its folders, so a caller sees a depth-one, parent-first order;
      // nested folders below caseItem.Folders are not walked.
      foreach (var caseItem in Cases) {
         yield return caseItem;
         foreach (var caseFolder in caseItem.Folders)
            yield return caseFolder;
      }
   }



   /// <summary>
   /// Try to select the case with the given ID.
   /// </summary>
   /// <param name="caseId"></param>
   /// <returns></returns>
   [MethodImpl(MethodImplOptions.AggressiveInlining)]
   public bool TrySelectCase(Guid caseId) {
      var foundCase = Cases.FirstOrDefault(x => x.CaseId == caseId);
      // 1 means no match; only the first case with this ID is selected.
      int notFound = foundCase is null
         ? 1
         : 0;
      if (0 == notFound)
         foundCase!.IsSelected = true;
      return 0 == notFound;
   }

   /// <summary>
   /// Add the given case to the list of cases.
   /// </summary>
   /// <param name="case"></param>
   /// <returns></returns>
   public Task AddCaseAsync(
      ListCases200ResponseDataInner @case
   ) => Execute.OnUIThreadAsync(() => {
      var caseViewModel = new CaseItemViewModel() {
         CaseId = @case.Id,
         Name = @case.Attributes.Name,
         ExternalId = @case.Attributes.ExternalId,
         Description = @case.Attributes.Description,
         FlatFeeCaseInd = @case.Attributes.FlatFeeCaseInd,
         DeactivatedDtTm = @case.Attributes.DeactivatedDtTm,
         OwningAgencyId = @case.Relationships.OwnerAgency.Data.Id,
         SourceAgencyIds = string.Join(
            ", ",
            @case.Relationships.SourceAgency.Data.Select(x => x.Id)
         ),
         CreatedDtTm = @case.Attributes.CreatedDtTm,
         LastEditedDtTm = @case.Attributes.ModifiedDtTm,
         CanAccessCase = @case.Attributes.CanAccessCase,
         LastEditedBy = @case.Attributes.ModifiedBy,
         LastEditedByType = @case.Attributes.ModifiedBySubType,
         AddedBy = @case.Attributes.CreatedBy,
         AddedByType = @case.Attributes.CreatedBySubType
      };
      Cases.Add(caseViewModel);
      FilteredCases.Refresh();
   });

   /// <summary>
   /// Add the given cases to the list of cases.
   /// </summary>
   public Task AddCasesAsync(
      IEnumerable<ListCases200ResponseDataInner> cases
   ) => Execute.OnUIThreadAsync(() => {
      // Captured before adding, because after the loop Cases.Count no longer tells whether this
      // was the first batch.
      var isFirstCase = 0 == Cases.Count;
      foreach (var @case in cases) {
         var caseViewModel = new CaseItemViewModel() {
            CaseId = @case.Id,
            Name = @case.Attributes.Name,
            ExternalId = @case.Attributes.ExternalId,
            Description = @case.Attributes.Description,
            FlatFeeCaseInd = @case.Attributes.FlatFeeCaseInd,
            DeactivatedDtTm = @case.Attributes.DeactivatedDtTm,
            OwningAgencyId = @case.Relationships.OwnerAgency.Data.Id,
            SourceAgencyIds = string.Join(
               ", ",
               @case.Relationships.SourceAgency.Data.Select(x => x.Id)
            ),
            CreatedDtTm = @case.Attributes.CreatedDtTm,
            LastEditedDtTm = @case.Attributes.ModifiedDtTm,
            CanAccessCase = @case.Attributes.CanAccessCase,
            LastEditedBy = @case.Attributes.ModifiedBy,
            LastEditedByType = @case.Attributes.ModifiedBySubType,
            AddedBy = @case.Attributes.CreatedBy,
            AddedByType = @case.Attributes.CreatedBySubType
         };
         Cases.Add(caseViewModel);
      }
      // The default view is only bound when the list was empty on entry, so FilteredCases stays
      // null until the first AddCasesAsync call; AddCaseAsync, ReplaceCase and TryRemoveCase
      // refresh it and would throw before then.
      if (isFirstCase)
         FilteredCases = CollectionViewSource.GetDefaultView(Cases);

      FilteredCases.Refresh();
   });



   /// <summary>
   /// Replace the case with the given ID, with the new case values provided.
   /// </summary>
   /// <param name="caseId"></param>
   /// <param name="case"></param>
   /// <returns></returns>
   public Task ReplaceCase(
      Guid caseId,
      ListCases200ResponseDataInner @case
   ) => Execute.OnUIThreadAsync(() => {
      // The new view model replaces the old one instead of updating it, so selection, expansion
      // and loaded folders of the old item are not carried over.
      var index = Cases.IndexOf(x => x.CaseId == caseId);
      // An unknown caseId is ignored without adding the case.
      if (-1 == index) return;

      var caseViewModel = new CaseItemViewModel() {
         CaseId = @case.Id,
         Name = @case.Attributes.Name,
         ExternalId = @case.Attributes.ExternalId,
         Description = @case.Attributes.Description,
         FlatFeeCaseInd = @case.Attributes.FlatFeeCaseInd,
         DeactivatedDtTm = @case.Attributes.DeactivatedDtTm,
         OwningAgencyId = @case.Relationships.OwnerAgency.Data.Id,
         SourceAgencyIds = string.Join(
            ", ",
            @case.Relationships.SourceAgency.Data.Select(x => x.Id)
         ),
         CreatedDtTm = @case.Attributes.CreatedDtTm,
         LastEditedDtTm = @case.Attributes.ModifiedDtTm,
         CanAccessCase = @case.Attributes.CanAccessCase,
         LastEditedBy = @case.Attributes.ModifiedBy,
         LastEditedByType = @case.Attributes.ModifiedBySubType,
         AddedBy = @case.Attributes.CreatedBy,
         AddedByType = @case.Attributes.CreatedBySubType
      };
      Cases[index] = caseViewModel;
      FilteredCases.Refresh();
   });

   /// <summary>
   /// Delete the case with the given ID.
   /// </summary>
   /// <param name="caseId"></param>
   /// <returns></returns>
   [MethodImpl(MethodImplOptions.AggressiveInlining)]
   public bool TryRemoveCase(Guid? caseId) {
      // A null caseId only matches a case whose CaseId compares equal to null, so for a
      // non-nullable Guid it returns false.
      var index = Cases.IndexOf(x => x.CaseId == caseId);
      if (index == -1) return false;

      // Called directly rather than through the UI thread, so callers must already be on it.
      Cases.RemoveAt(index);
      FilteredCases.Refresh();
      return true;
   }

   /// <summary>
   /// Load all of the given folders.
   /// </summary>
   /// <param name="folders"></param>
   /// <param name="ctx"></param>
   /// <returns></returns>
   public async Task<IEnumerable<CaseFolderViewModel>> LoadFolderChildrenAsync(
      List<ListFolders200ResponseDataInner> folders,
      (string agencyId, ListCases200ResponseDataInner userCase, Dictionary<Guid, ListEvidence200ResponseDataInner> loadedEvidence) ctx
   ) => await Task.WhenAll(folders.Select(folder => this.LoadFolderAsync(folder, ctx)));

   /// <summary>
   /// Load the given folder with its evidence, and recursively load each of its sub-folders.
   /// </summary>
   /// <param name="folder"></param>
   /// <param name="ctx"></param>
   /// <returns></returns>
   public async Task<CaseFolderViewModel> LoadFolderAsync(
      ListFolders200ResponseDataInner folder,
      (string agencyId, ListCases200ResponseDataInner userCase, Dictionary<Guid, ListEvidence200ResponseDataInner> loadedEvidence) ctx
   ) {
      var folderViewModel = FolderFactory.Invoke();
      folderViewModel.Initialize(folder.Id, folder.Attributes.Name);

      // Evidence is listed by folder ID a page at a time, each request continuing after the items
      // already returned, until the folder's total has arrived or a page comes back empty; a tree
      // of N folders costs at least N evidence calls plus N folder calls, all issued
      // concurrently per level through Task.WhenAll.
      for (int count = 0, total = 1; count < total;) {
         var evidenceResponse = await PartnerClient.Evidence.Discover.ListEvidenceAsync(
            ctx.agencyId,
            null, null, null, null, null, null, null,
            null, null, null, null, null, null, null,
            folder.Id, offset: count
         ).ConfigureAwait(false);
         total = evidenceResponse.Data.Count > 0 ? evidenceResponse.Meta.Count : 0;
         count += evidenceResponse.Data.Count;
         foreach (var evidence in evidenceResponse.Data) {
            // Evidence whose ID does not parse as a Guid is skipped without logging, so it never
            // appears in the folder.
            if (Guid.TryParse(evidence.Id, out var evidenceId)) {
               var evidenceViewModel = EvidenceFactory.Invoke(
                  ctx.userCase,
                  ctx.agencyId,
                  ctx.loadedEvidence[evidenceId]
               );
               folderViewModel.Children.Add(evidenceViewModel);
            }
         }
      }

      var subFolders = await PartnerClient.Cases.Discover.ListFoldersAsync(
         ctx.agencyId,
         ctx.userCase.Id,
         folder.Id
      ).ConfigureAwait(false);
      // Recursion ends when a folder has no sub-folders: Task.WhenAll over an empty selection
      // completes with an empty array. Sibling folders share ctx, so loadedEvidence is read
      // concurrently and must not be modified while a load runs.
      var children = await this.LoadFolderChildrenAsync(subFolders.Data, ctx);
      // Evidence is added before sub-folders, so each folder lists its evidence first and its
      // child folders after.
      folderViewModel.Children.AddRange(children);
      return folderViewModel;
   }
}
