/*
 * Builds the state behind an upload dialog: it turns the given input nodes into selectable upload
 * items and offers case, folder and category choices loaded for one agency. File groups are
 * expanded, markers, subclips and PDF attachments are dropped, and each distinct file node becomes
 * an item whose selection changes re-evaluate the affirmative command. Choosing a case points the
 * folder list at that case and picks a folder, while typing search text searches the cases.
 * GetSelectedUploadItems then turns the selected items into upload requests carrying the chosen
 * case, folder and category names.
 */
using System.Collections;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using Norderio.Partner.Api.Client.Shared;
using CommunityToolkit.Diagnostics;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Interfaces;
using INPUT.Properties;
using INPUT.Services.PartnerApi;
using INPUT.ViewModels.Cases;
using INPUT.ViewModels.Dialogs;
using INPUT.ViewModels.Nodes;
using Microsoft.Extensions.Logging;

namespace INPUT.ViewModels.FileList;

public partial class FileListUploadViewModel : DialogViewModel
{
    /// <summary>
    /// Used only to show the error message when adding a category fails.
    /// </summary>
    private readonly IDialogService _DialogService;
    private readonly ILogger<FileListUploadViewModel> _Logger;
    private readonly ILocalizer _StringLocalizer;

    [ObservableProperty]
    private Case? _SelectedCase;

    /// <summary>
    /// A non-generic list, so GetSelectedUploadItems keeps only its Category entries and ignores
    /// anything else.
    /// </summary>
    [ObservableProperty]
    private IList? _SelectedCategories;

    [ObservableProperty]
    private Folder? _SelectedFolder;

    [ObservableProperty]
    private string? _CategoryInput;

    /// <summary>
    /// True while the category input is open; cleared again in the finally block of
    /// ConfirmAddCategory.
    /// </summary>
    [ObservableProperty]
    private bool _AddingCategory;

    /// <summary>
    /// True while ConfirmAddCategory runs.
    /// </summary>
    [ObservableProperty]
    private bool _ConfirmingCategory;

    [ObservableProperty]
    private bool _ShowSubclipMarkerWarning;

    public IReadOnlyList<UploadItemViewModel> UploadItems { get; }

    public CasesCollection Cases { get; }

    public CategoriesCollection Categories { get; }

    public FoldersCollection Folders { get; }

    public FileListUploadViewModel(
        Guid agencyId,
        IEnumerable<IInputNode> inputNodes,
        IMessenger messenger,
        IDispatcher dispatcher,
        IDialogService dialogService,
        ILogger<FileListUploadViewModel> logger,
        ILocalizer stringLocalizer,
        CaseListFactory cases,
        CategoryListFactory categories,
        FolderListFactory folders) : base(messenger, dispatcher)
    {
        _DialogService = dialogService ?? throw new ArgumentNullException(nameof(dialogService));
        _Logger = logger ?? throw new ArgumentNullException(nameof(logger));
        _StringLocalizer = stringLocalizer ?? throw new ArgumentNullException(nameof(stringLocalizer));

        Guard.IsNotNull(inputNodes);
        Guard.IsNotNull(cases);
        Guard.IsNotNull(categories);
        Guard.IsNotNull(folders);
        // Each factory is a delegate called with the agency id, so all three lists are scoped to
        // that agency.
        Cases = cases(agencyId, true);
        Categories = categories(agencyId);
        Folders = folders(agencyId);

        // Tests only the top-level nodes, so a marker or subclip found only inside a file group
        // does not raise the warning.
        ShowSubclipMarkerWarning = inputNodes.Any(fin => fin is MarkerInputNode or SubclipInputNode);
        var items = new List<UploadItemViewModel>();

        items.AddRange(
            inputNodes
                .SelectMany(x => x is FileGroupInputNode cx ? cx.GetAllInputNodes() : [x])
                .Where(fin => fin is not (MarkerInputNode or SubclipInputNode or IPdfAttachment))
                .OfType<BaseFileInputNode>()
                .DistinctBy(x => x, ReferenceEqualityComparer.Instance)
                .Select(x =>
                {
                    var item = new UploadItemViewModel(x);
                    // Lets a change to an item's selection re-enable or disable the affirmative
                    // command.
                    item.PropertyChanged += OnItemPropertyChanged;
                    return item;
                }));

        UploadItems = items.AsReadOnly();
    }

    private void OnItemPropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName == nameof(UploadItemViewModel.IsSelected))
        {
            AffirmativeCommand.NotifyCanExecuteChanged();
        }
    }

    [RelayCommand]
    private void AddCategory()
    {
        AddingCategory = true;
    }

    [RelayCommand]
    private void CancelAddCategory()
    {
        AddingCategory = false;
    }

    /// <summary>
    /// With no items, or none selected, the dialog cannot be confirmed.
    /// </summary>
    protected override bool CanExecuteAffirmative() => UploadItems.Any(c => c.IsSelected);

    /// <summary>
    /// An input of only spaces leaves confirm disabled.
    /// </summary>
    private bool CanExecuteConfirmAddCategory() => !string.IsNullOrWhiteSpace(CategoryInput);

    [RelayCommand(CanExecute = nameof(CanExecuteConfirmAddCategory))]
    private async Task ConfirmAddCategory()
    {
        ConfirmingCategory = true;

        try
        {
            // Repeats the check so blank input returns early; the finally block still clears both
            // flags.
            if (string.IsNullOrWhiteSpace(CategoryInput))
            {
                return;
            }

            // For example, "  Photos " is added as "Photos".
            var name = CategoryInput.Trim();
            // The delay resumes on the captured context, so the category is added on the UI
            // thread.
            await Task.Delay(2000);
            Categories.Add(new Category(name));
        }
        catch (ApiException e)
        {
            // Logs the raw input, not the trimmed name.
            Log.ErrorAddingEvidenceCategory(_Logger, CategoryInput, e);

            var title = _StringLocalizer.GetString(LocalizationKey.Dialog_ErrorTitle_Text);
            var message = _StringLocalizer.GetString(LocalizationKey.FileList_UploadDialog_AddCategoryErrorMessage);

            await _DialogService.ShowMessageAsync(title, message).ConfigureAwait(false);
        }
        finally
        {
            // Runs after success, early return or error, closing the input and ending the busy
            // state.
            AddingCategory = false;
            ConfirmingCategory = false;
        }
    }

    public IEnumerable<UploadItem> GetSelectedUploadItems()
    {
        // Builds new UploadItem objects on each call, all sharing the current case, folder and
        // categories; with nothing selected, the ids are null and the category list is empty.
        return UploadItems
            .Where(i => i.IsSelected)
            .Select(i => new UploadItem(i.FileNode)
            {
                CaseId = SelectedCase?.Id,
                FolderId = SelectedFolder?.Id,
                Categories = [.. SelectedCategories?.OfType<Category>().Select(cat => cat.Name) ?? Array.Empty<string>()],
                UpdateNodeEvidenceId = true,
            });
    }

    /// <summary>
    /// Executes the logic for when <see cref="SelectedCase"/> is changed.
    /// </summary>
    partial void OnSelectedCaseChanged(Case? value)
    {
        // Without a case, the folder list is given Guid.Empty.
        Folders.CaseId = value?.Id ?? Guid.Empty;
        // Falls back to Folders.None when the case has no folders.
        SelectedFolder = Folders.FirstOrDefault() ?? Folders.None;
    }

    /// <summary>
    /// Executes the logic for when <see cref="CategoryInput"/> is changed.
    /// </summary>
    partial void OnCategoryInputChanged(string? value)
    {
        ConfirmAddCategoryCommand.NotifyCanExecuteChanged();
    }

    /// <summary>
    /// Called when <see cref="CaseSearchText"/> changes — delegates to <see cref="CasesCollection.SearchAsync"/>
    /// unless the text is the name of the selected case.
    /// </summary>
    partial void OnCaseSearchTextChanged(string value)
    {
        // Text equal to the selected case's name starts no search.
        if (SelectedCase?.Name == value)
        {
            return;
        }

        Cases.SearchAsync(value);
    }

    /// <summary>
    /// The generated setter calls OnCaseSearchTextChanged whenever the value changes.
    /// </summary>
    [ObservableProperty]
    private string _CaseSearchText = string.Empty;
}
