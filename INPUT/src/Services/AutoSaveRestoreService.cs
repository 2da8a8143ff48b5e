using System.IO;
using INPUT.Interfaces;
using INPUT.Messages;
using INPUT.Properties;
using INPUT.ViewModels.Dialogs;
using CommunityToolkit.Mvvm.Messaging;

namespace INPUT.Services;

/// <summary>
/// Supports the restore of auto-saved project files.
/// </summary>
public class AutoSaveRestoreService : IAutoSaveRestoreService
{
    private IDialogService DialogService { get; }
    private IMessenger Messenger { get; }
    private IWriteableOptions<ProjectSaveServiceSettings> ProjectSaveServiceSettings { get; }
    private IDispatcher Dispatcher { get; }

    /// <summary>
    /// Initializes a new instance of the <see cref="AutoSaveRestoreService"/> class.
    /// </summary>
    /// <param name="dialogService">The service to display dialogs.</param>
    /// <param name="projectSaveServiceSettings">Settings for project save.</param>
    /// <param name="messenger">The broker responsible for brokering messages.</param>
    /// <param name="dispatcher">The service to invoke actions on the UI thread.</param>

    public AutoSaveRestoreService(IDialogService dialogService,
                                  IWriteableOptions<ProjectSaveServiceSettings> projectSaveServiceSettings,
                                  IMessenger messenger,
                                  IDispatcher dispatcher)
    {
        DialogService = dialogService ?? throw new ArgumentNullException(nameof(dialogService));
        ProjectSaveServiceSettings = projectSaveServiceSettings ?? throw new ArgumentNullException(nameof(projectSaveServiceSettings));
        Messenger = messenger ?? throw new ArgumentNullException(nameof(messenger));
        Dispatcher = dispatcher ?? throw new ArgumentNullException(nameof(dispatcher));
    }

    /// <summary>
    /// Gets or sets the last AutoSave path.
    /// </summary>
    public string? AutoSavePath
    {
        // The path is read from persisted settings, so it outlives the session that wrote it.
        get => ProjectSaveServiceSettings.CurrentValue.LastAutoSaveProjectFileName;
        set => ProjectSaveServiceSettings.Update(x => x.LastAutoSaveProjectFileName = value);
    }

    /// <inheritdoc />
    public async Task AutoSavedDialog()
    {
        var autoSavePath = AutoSavePath;

        // The null check is needed along with IsNullOrWhiteSpace for the compiler to treat the
        // path as non-null.
        if (autoSavePath is not null && !string.IsNullOrWhiteSpace(autoSavePath))
        {
            // The path is captured first so that clearing the setting below cannot change what
            // gets loaded.
            var viewModel = new ProjectAutoSaveRestoreDialogViewModel(autoSavePath, Messenger, Dispatcher);
            if (await DialogService.ShowDialog(viewModel))
            {
                // Loading is requested by message; this service does not open the file itself.
                Messenger.Send(new LoadProjectMessage(new FileInfo(autoSavePath)));
            }

            // The setting is cleared whether or not the user accepts, so the offer is made only
            // once per auto-save.
            AutoSavePath = null;
        }
    }
}
