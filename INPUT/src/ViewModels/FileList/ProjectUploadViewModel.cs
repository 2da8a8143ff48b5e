/*
 * Builds the data for a dialog that uploads a project's files. The constructor gathers the
 * project's file nodes that have no evidence id yet, wraps each in a selectable item, and loads
 * the agency's case and category lists. Name starts as the project name. SelectedCase and Name are
 * required and are validated once at construction. GetUploadItems turns the selected items into
 * upload requests that carry the chosen case and category names.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Interfaces;
using INPUT.Projects;
using INPUT.Services.PartnerApi;
using INPUT.ViewModels.Cases;
using INPUT.ViewModels.Dialogs;
using INPUT.ViewModels.Nodes;

namespace INPUT.ViewModels.FileList;

public partial class ProjectUploadViewModel
    : DialogViewModel
{
    public ProjectUploadViewModel(Guid agencyId,
                                  ProjectViewModel project,
                                  CaseListFactory cases,
                                  CategoryListFactory categories,
                                  IMessenger messenger,
                                  IDispatcher dispatcher)
        : base(messenger, dispatcher)
    {
        // Essentially readonly.
        Project = project;
        Cases = cases(agencyId, false);
        Categories = categories(agencyId);

        var uploadItems = new List<UploadItemViewModel>();

        // Skips markers, subclips and PDF attachments, and keeps only file nodes whose EvidenceId
        // is null or Guid.Empty. If FileGroups is null, the whole query is null.
        var evidenceNodes = project.FileGroups
                                          ?.GetAllDescendants()
                                          .Where(x => x is not MarkerInputNode
                                                     and not SubclipInputNode
                                                     and not IPdfAttachment)
                                          .OfType<BaseFileInputNode>()
                                          .Where(x => x.EvidenceId is null
                                                      || x.EvidenceId == Guid.Empty)
                                          .Select(n => new UploadItemViewModel(n));

        // Falls back to an empty sequence when there are no file groups, so UploadItems is never
        // null. AddRange is where the query actually runs.
        uploadItems.AddRange(evidenceNodes ?? []);
        UploadItems = uploadItems.AsReadOnly();

        Name = project.Name;
        // Validates now so that errors for the still-empty SelectedCase are reported from the
        // start, not only after a property changes.
        ValidateAllProperties();
    }

    public ProjectViewModel Project { get; }

    public IReadOnlyList<UploadItemViewModel> UploadItems { get; }

    public CasesCollection Cases { get; }

    [ObservableProperty]
    [NotifyDataErrorInfo]
    [Required]
    public partial Case? SelectedCase { get; set; }

    public CategoriesCollection Categories { get; }

    [ObservableProperty] public partial IList? SelectedCategories { get; set; }

    [ObservableProperty]
    [NotifyDataErrorInfo]
    [Required]
    public partial string? Name { get; set; }

    /// <summary>
    /// Runs lazily, so SelectedCase and SelectedCategories are read each time the result is
    /// enumerated. Entries that are not a Category are dropped, and a null selection gives an empty
    /// category list.
    /// </summary>
    public IEnumerable<UploadItem> GetUploadItems() =>
        UploadItems.Where(i => i.IsSelected).Select(i => new UploadItem(i.FileNode)
        {
            CaseId = SelectedCase?.Id,
            Categories = [.. SelectedCategories?.OfType<Category>()
                                               .Select(cat => cat.Name) ?? []],
            UpdateNodeEvidenceId = true
        });
    }
