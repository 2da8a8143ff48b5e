/*
 * Saves projects either to a path the user picks or, for autosave, to a timestamped file under the
 * user's Documents folder, and reports failures through dialogs. AutoSave runs one call at a time
 * behind a semaphore. Before handing off to SaveProject with the autosave flag set, it trims the
 * oldest file once the folder holds 100. SaveProject asks for a path through a save dialog when
 * none is given and leaves the writing to the project manager. It then records the autosave path
 * on the restore service after an autosave and clears it after a manual save.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;
using INPUT.Interfaces;
using INPUT.Models;
using INPUT.Projects;
using INPUT.Properties;
using MahApps.Metro.Controls.Dialogs;
using Microsoft.Extensions.Logging;

namespace INPUT.Services;

public class ProjectSaveService : IProjectSaveService, IDisposable
{
    /// <summary>
    /// Lets only one AutoSave run at a time, so an overlapping call waits instead of pruning and
    /// writing in the same folder at once; it is released in the finally block.
    /// </summary>
    private readonly SemaphoreSlim _TimerLock = new(1, 1);
    /// <summary>
    /// Set after the first autosave failure dialog and never reset here, so later failures in
    /// AutoSave's own catch blocks are only logged.
    /// </summary>
    private bool _SkipAutoSaveDialog;
    private bool _DisposedValue;
    private IDialogService DialogService { get; }
    private IProjectManager ProjectManager { get; }
    private ILocalizer StringLocalizer { get; }
    private ILogger<ProjectSaveService> Logger { get; }
    private IAutoSaveRestoreService AutoSaveService { get; }

    public ProjectSaveService(IDialogService dialogService,
        IProjectManager projectManager,
        ILocalizer stringLocalizer,
        ILogger<ProjectSaveService> logger,
        IAutoSaveRestoreService autoSaveService)
    {
        DialogService = dialogService ?? throw new ArgumentNullException(nameof(dialogService));
        ProjectManager = projectManager ?? throw new ArgumentNullException(nameof(projectManager));
        StringLocalizer = stringLocalizer ?? throw new ArgumentNullException(nameof(stringLocalizer));
        Logger = logger ?? throw new ArgumentNullException(nameof(logger));
        AutoSaveService = autoSaveService ?? throw new ArgumentNullException(nameof(autoSaveService));
    }

    /// <inheritdoc />
    public async Task AutoSave(ProjectViewModel currentProject)
    {
        await _TimerLock.WaitAsync();
        try
        {
            // Without autosave changes nothing is written, but the lock is still taken and
            // released.
            if (currentProject.IsAutoSaveModified)
            {
                // A project named "Demo" gives "Demo_yyyyMMdd_HHmmss.input" in local time, so two
                // autosaves within the same second get the same file name.
                var timestamp = $"{currentProject.Name}_{DateTime.Now:yyyyMMdd_HHmmss}{".input"}";
                var autoSaveDir = GetAutoSaveDirectory(currentProject);
                var savePath = Path.Combine(autoSaveDir, timestamp);

                Logger.LogInformation("Project autosave at {Path}", savePath);

                if (!Directory.Exists(autoSaveDir))
                    Directory.CreateDirectory(autoSaveDir);

                var directory = new DirectoryInfo(autoSaveDir);

                // Every file in the folder is counted, whatever its extension. Only the oldest by
                // creation time is deleted, so a folder holding 105 files shrinks by one per
                // autosave.
                var files = directory.GetFiles().OrderBy(x => x.CreationTime).ToList();
                if (files.Count >= 100)
                {
                    File.Delete(files[0].FullName);
                }

                await SaveProject(currentProject, savePath, isAutoSave: true).ConfigureAwait(false);
            }
        }
        catch (UnauthorizedAccessException unauthorized)
        {
            // Both catch blocks do the same thing: they show the dialog, which may be skipped, and
            // then log the error.
            await HandleAutoSaveFailure(unauthorized).ConfigureAwait(false);
            Logger.LogError(unauthorized, "[INTERNAL_USE] Autosave error");
        }
        catch (Exception exception)
        {
            await HandleAutoSaveFailure(exception);
            Logger.LogError(exception, "[INTERNAL_USE] Autosave error");
        }
        finally
        {
            _TimerLock.Release();
        }
    }

    private string GetAutoSaveDirectory(ProjectViewModel currentProject)
    {
        var documentsPath = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
        // A null project name falls back to an empty segment, so those autosaves land directly in
        // the "Auto Save" folder.
        return Path.Combine(documentsPath, "INPUT", "Auto Save", currentProject.Name ?? "");
    }

    /// <inheritdoc />
    public async Task<bool> SaveProject(ProjectViewModel currentProject, string? savePath = null, bool isAutoSave = false)
    {
        try
        {
            if (string.IsNullOrWhiteSpace(savePath))
            {
                var fileExplorerPath = DialogData.SaveProject;

                // A project that was never saved suggests its name. Otherwise the existing file is
                // suggested with its extension forced to .input, so "C:\P\demo.xml" becomes file
                // "demo.input" in folder "C:\P".
                if (currentProject.ProjectFilePath == null)
                {
                    fileExplorerPath = fileExplorerPath with
                    {
                        FileName = currentProject.Name ?? "",
                    };
                }
                else
                {
                    var file = new FileInfo(Path.ChangeExtension(currentProject.ProjectFilePath, "input"));
                    fileExplorerPath = fileExplorerPath with
                    {
                        FileName = file.Name,
                        InitialDirectory = file.DirectoryName
                    };
                }

                savePath = await DialogService.GetFileSavePath(fileExplorerPath);
            }

            var result = false;
            // If the dialog returns null or blank, the method returns false and leaves
            // AutoSavePath unchanged.
            if(string.IsNullOrWhiteSpace(savePath) == false)
            {
                result = await ProjectManager.SaveProjectAsync(currentProject, savePath, isAutoSave).ConfigureAwait(false);

                // In autosave mode a false result shows no dialog here.
                if(result == false && isAutoSave == false)
                    await HandleSaveFailure().ConfigureAwait(false);

                // AutoSavePath is updated even when the save returned false.
                if(isAutoSave)
                    AutoSaveService.AutoSavePath = savePath;
                else
                    AutoSaveService.AutoSavePath = null;
            }


            return result;
        }
        catch (Exception exception)
        {
            Logger.LogError(exception, "Failed to save project");

            // A manual save rethrows to the caller. An autosave instead shows the general failure
            // dialog, which ignores _SkipAutoSaveDialog, and returns false, so AutoSave's catch
            // blocks never see this exception.
            if (isAutoSave == false)
                throw;

            await HandleSaveFailure().ConfigureAwait(false);
        }

        return false;
    }

    private async Task HandleAutoSaveFailure(Exception ex)
    {
        if (_SkipAutoSaveDialog == false)
        {
            // The dialog body is chosen by exception type: access-denied errors get their own
            // text, and all others get the general one.
            var exceptionHandlingText = (ex is UnauthorizedAccessException
                ? StringLocalizer.GetString(LocalizationKey.SaveService_Dialog_AutoSaveProject_Failed_Unauthorized_Body_Text)
                : StringLocalizer.GetString(LocalizationKey.SaveService_Dialog_AutoSaveProject_Failed_General_Body_Text));

            await DialogService.ShowMessageAsync(
                StringLocalizer.GetString(LocalizationKey.SaveService_Dialog_SaveProject_Failed_Title_Text),
                exceptionHandlingText);

            _SkipAutoSaveDialog = true;
        }
    }

    private async Task HandleSaveFailure()
    {
        await DialogService.ShowMessageAsync(
            StringLocalizer.GetString(LocalizationKey.SaveService_Dialog_SaveProject_Failed_Title_Text),
            StringLocalizer.GetString(LocalizationKey.SaveService_Dialog_SaveProject_Failed_Body_Text));
    }

    protected virtual void Dispose(bool disposing)
    {
        // The semaphore is disposed only on the first explicit Dispose call; later calls do
        // nothing.
        if (!_DisposedValue && disposing)
        {
            _TimerLock.Dispose();
        }

        _DisposedValue = true;
    }

    public void Dispose()
    {
        Dispose(disposing: true);
        GC.SuppressFinalize(this);
    }
}
