/*
 * Uploads evidence to a partner case service, either as the current project with its evidence
 * files or as the nodes selected in the file list. UploadProject checks a feature flag and the
 * signed-in agency and shows a project upload dialog. In a temp directory it then saves a copy of
 * the project, sends the chosen files as an UploadPartnerEvidenceMessage, writes the resulting
 * evidence ids into the copy and sends the copy as a second message. UploadSelection gathers the
 * selected nodes, shows an upload dialog and sends one message. Each message is awaited before the
 * next step runs.
 */
using System.IO;
using Norderio.Partner.Api.Client;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Authentication;
using INPUT.Interfaces;
using INPUT.Lib.Extensions;
using INPUT.Lib.FileList;
using INPUT.Lib.Services.FileMetadata;
using INPUT.Lib.Utilities;
using INPUT.Projects;
using INPUT.Properties;
using INPUT.ViewModels.Cases;
using INPUT.ViewModels.FileList;
using INPUT.ViewModels.Nodes;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Microsoft.FeatureManagement;

namespace INPUT.Services.PartnerApi;

public class ProjectUploadService : IProjectUploadService
{
    public ProjectUploadService(
        IFeatureManager featureManager,
        IAuthenticationProvider authProvider,
        Func<IFileListView> fileListView,
        IMessenger messenger,
        IDialogService dialogService,
        IPartnerClient partnerClient,
        ITempFileManager tempFileManager,
        ILocalizer stringLocalizer,
        Lazy<IProjectManager> projectManager,
        Lazy<IProjectModifier> projectModifier,
        Func<ProjectViewModel> currentProject,
        Func<Guid, IEnumerable<BaseFileInputNode>, FileListUploadViewModel> uploadDialog,
        Func<Guid, ProjectViewModel, ProjectUploadViewModel> projectUploadDialog,
        ILogger<ProjectUploadService> logger)
    {
        _featureManager = featureManager;
        _authProvider = authProvider;
        _fileListView = fileListView;
        _messenger = messenger;
        _dialogService = dialogService;
        _partnerClient = partnerClient;
        _tempFileManager = tempFileManager;
        _stringLocalizer = stringLocalizer;
        _projectManager = projectManager;
        _projectModifier = projectModifier;
        _currentProject = currentProject;
        _uploadDialog = uploadDialog;
        _projectUploadDialog = projectUploadDialog;
        _logger = logger;
    }

    private readonly IFeatureManager _featureManager;
    private readonly IAuthenticationProvider _authProvider;
    private readonly Func<IFileListView> _fileListView;
    private readonly IMessenger _messenger;
    private readonly IDialogService _dialogService;
    private readonly IPartnerClient _partnerClient;
    private readonly ITempFileManager _tempFileManager;
    private readonly ILocalizer _stringLocalizer;
    private readonly Lazy<IProjectManager> _projectManager;
    private readonly Lazy<IProjectModifier> _projectModifier;
    private readonly Func<ProjectViewModel> _currentProject;
    private readonly Func<Guid, IEnumerable<BaseFileInputNode>, FileListUploadViewModel> _uploadDialog;
    private readonly Func<Guid, ProjectViewModel, ProjectUploadViewModel> _projectUploadDialog;
    private readonly ILogger<ProjectUploadService> _logger;

    public async Task UploadProject()
    {
        // When the feature is disabled the call returns silently, with no dialog or message.
        var upload = await _featureManager.IsEnabledAsync(Feature.UploadProjects);
        if (!upload)
            return;

        var auth = await _authProvider.GetAuthResult(CancellationToken.None);
        // An agency id is required for every later call, so a missing auth result or agency ends
        // the upload without feedback.
        if (auth is null || auth.AgencyId is not { } agencyId)
            return;

        var project = _currentProject();

        var dialog = _projectUploadDialog(agencyId, project);
        if (!await _dialogService.ShowDialog(dialog).ConfigureAwait(false))
            return;

        // The dialog must have a selected case with a non-null Id, otherwise nothing is uploaded
        // even after it was confirmed.
        if (dialog?.SelectedCase is not { Id: { } caseId })
            return;

        // Materialized once so the same UploadItem instances are sent and later read back for
        // their file nodes' EvidenceId values.
        IReadOnlyList<UploadItem> uploadItems = [.. dialog.GetUploadItems()];
        var message = new UploadPartnerEvidenceMessage(uploadItems);
        await _tempFileManager.DoInTempDirectory(async directory =>
        {
            var originalProjectFilePath = project.ProjectFilePath;
            // The name falls back from the dialog's name to the project's name to a localized
            // default.
            var projectName = dialog.Name ?? project.Name ?? _stringLocalizer[LocalizationKey.Project_DefaultName_Text];
            var projectPath = Path.Combine(directory.FullName, projectName);
            // The extension is enforced so that a name such as "Case" becomes "Case" plus the
            // primary project extension inside the temp directory.
            var projectFile = new FileInfo(PathHelper.EnsureExtension(projectPath, ProjectViewModel.PrimaryExtension));

            try
            {
                // Save the project to the temp directory to be uploaded
                await _projectManager.Value.SaveProjectAsync(project, projectFile.FullName).ConfigureAwait(false);
            }
            finally
            {
                // Restores the path captured before the save, whether the save succeeds or throws,
                // so the open project keeps its original file path.
                project.ProjectFilePath = originalProjectFilePath;
            }

            _messenger.Send(message);
            // Waiting here is needed because the evidence ids read next come from the nodes of
            // these upload items.
            await message.WaitAsync().ConfigureAwait(false);

            // Maps node Id to evidence id, skipping nodes whose EvidenceId is null or Guid.Empty;
            // ToDictionary throws if two items share a node Id.
            var nodeToEvidenceIds = uploadItems
                .Select(x => x.FileNode)
                .Where(x => x.EvidenceId is { } evidenceId && evidenceId != Guid.Empty)
                .ToDictionary(x => x.Id, x => x.EvidenceId.Value);
            // Works on the saved temp file, so the evidence ids are written into the uploaded
            // copy.
            await _projectModifier.Value.ModifyProjectAsync(projectFile, savedProject =>
            {
                // A copy without file groups is left as saved.
                if (savedProject.FileGroups is not { } fileGroups)
                    return Task.CompletedTask;

                var fileNodes = fileGroups.GetAllDescendants().OfType<BaseFileInputNode>();
                fileNodes.ForEach(node =>
                {
                    // Nodes with no entry in the map keep whatever EvidenceId they already had.
                    if (nodeToEvidenceIds.TryGetValue(node.Id, out var evidenceId))
                        node.EvidenceId = evidenceId;
                });

                return Task.CompletedTask;
            }).ConfigureAwait(false);

            // Wraps the temp project file as a single file node; the other constructor arguments
            // are left at their defaults.
            var fileNode = new FileInputNode(projectFile.FullName, default!, default, default!, default!)
            {
                Name = PathHelper.EnsureExtension(projectName, ProjectViewModel.PrimaryExtension)
            };

            // The project copy goes into a folder on the case, looked up or created by a localized
            // name.
            var folderId = await _partnerClient.Cases.GetOrCreateFolder(agencyId, caseId, _stringLocalizer[LocalizationKey.ProjectUpload_AutoFolderName]).ConfigureAwait(false);
            // Categories are the names of the selected Category objects; a null selection gives an
            // empty list.
            var uploadItem = new UploadItem(fileNode)
            {
                CaseId = caseId,
                Categories = [.. (dialog.SelectedCategories?.OfType<Category>().Select(cat => cat.Name) ?? Enumerable.Empty<string>())],
                FolderId = folderId,
            };
            uploadItems = [uploadItem];

            // Progress is hidden for this second upload of the project copy.
            var processMessage = new UploadPartnerEvidenceMessage(uploadItems)
            {
                ShowProgress = false
            };
            _messenger.Send(processMessage);
            // Awaited inside the temp directory callback, so the copy still exists until this
            // upload has finished.
            await processMessage.WaitAsync().ConfigureAwait(false);
        }, _logger).ConfigureAwait(false);
    }

    public async Task UploadSelection()
    {
        var fileListView = _fileListView();
        // The tree is flattened, filtered to selected items, then expanded again so a selected
        // folder brings in all its descendants; Distinct by reference drops nodes reached through
        // both a selected parent and a selected child.
        var nodeFiles = fileListView.GetTree()
            .SelectMany(GetAllDescendants)
            .Where(x => x.IsSelected)
            .SelectMany(GetAllDescendants)
            .Select(x => x.Value)
            .Distinct(ReferenceEqualityComparer.Instance)
            .Where(fin => fin is not (MarkerInputNode or SubclipInputNode))
            .OfType<BaseFileInputNode>();

        IReadOnlyList<BaseFileInputNode> items = [.. nodeFiles];
        // An empty selection returns before any auth call or dialog.
        if (items.Count == 0)
            return;

        var auth = await _authProvider.GetAuthResult(CancellationToken.None).ConfigureAwait(false);
        if (auth is null || auth.AgencyId is not { } agencyId)
            return;

        var dialog = _uploadDialog(agencyId, items.AsEnumerable());
        if (await _dialogService.ShowDialog(dialog).ConfigureAwait(false) != true)
            return;

        var message = new UploadPartnerEvidenceMessage([.. dialog.GetSelectedUploadItems()]);
        _messenger.Send(message);
        await message.WaitAsync().ConfigureAwait(false);
    }

    /// <summary>
    /// Returns the item followed by all its descendants in depth-first pre-order; null Children is
    /// treated as a leaf.
    /// </summary>
    static IEnumerable<TreeItem<IInputNode>> GetAllDescendants(TreeItem<IInputNode> treeItem)
    {
        var list = new List<TreeItem<IInputNode>> { treeItem };
        if (treeItem.Children is not null)
            list.AddRange(treeItem.Children.SelectMany(GetAllDescendants));

        return list;
    }
}
