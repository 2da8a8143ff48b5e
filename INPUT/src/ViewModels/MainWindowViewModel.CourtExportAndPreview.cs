/*
 * Adds two workflows to the main window view model: packaging the current project for court use,
 * and rendering a narrative report offscreen to produce and interrogate a PDF preview. Each
 * workflow creates a progress item from a job factory and, once work starts, moves it to
 * Processing and then to Success, Failure or Cancelled. The export asks for package options, saves
 * a modified project, asks for a zip path or a folder, calls the packager service and then opens
 * the resulting location. The preview starts from a message and returns at once while IsRunning is
 * set. Before generating the PDF, it waits on a semaphore that a hidden window releases after
 * rendering.
 */
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using Telerik.Windows.Documents.Spreadsheet.Expressions.Functions;
using Microsoft.Extensions.Configuration;
using INPUT.Messages;
using INPUT.Models;
using INPUT.Services.CourtPackage;
using INPUT.ViewModels.CourtProject;
using INPUT.ViewModels.Tabs;
using INPUT.Lib.Messages;
using INPUT.Views;
using Microsoft.Extensions.FileProviders;
using StringLocalizer = INPUT.Properties.StringLocalizer;
using INPUT.ViewModels.NarrativeReport;
using System.Linq;
using System.Runtime.InteropServices.JavaScript;
using System.Threading.Tasks;
using System.Windows.Forms;
using CommunityToolkit.Mvvm;
using INPUT.Converters;
using INPUT.ViewModels.Nodes;
using INPUT.ViewModels.Tabs.Tools;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.FeatureManagement;
using INPUT.Lib;
using INPUT.Lib.Models;
using INPUT.Lib.Services;
using INPUT.Lib.Services.FileMetadata;
using INPUT.Lib.Utilities;
using MahApps.Metro.Controls.Dialogs;
using CourtProjectSelectionViewModel = INPUT.ViewModels.CourtProject.CourtProjectSelectionViewModel;
using INPUT.Lib.Extensions;
using INPUT.Services;
using INPUT.Views.Mapping;
using INPUT.Licensing;
using INPUT.Properties;
using INPUT.Views.Tabs.Tools;
using Microsoft.Win32;
using Window = System.Windows.Window;
using static INPUT.Converters.AllAreEqualMultiValueConverter;

namespace INPUT.ViewModels;

public sealed partial class MainWindowViewModel : ObservableRecipient, IRequestClose,
    IRecipient<LoadProjectMessage>,
    IRecipient<OpenMoreActionsMessage>,
    IRecipient<NewProjectMessage>,
    IRecipient<SaveProjectMessage>,
    IRecipient<InvalidOutputNodeMessage>,
    IRecipient<InvalidInputNodeForOutput>,
    IRecipient<LicenseUpdatedMessage>,
    IRecipient<RequestTabChangeMessage>,
    IRecipient<ProjectItemChangedMessage>,
    IRecipient<RequestReportMessage>,
    IRecipient<PreviewReportMessage>,
    IRecipient<InterrogatedFileRemovedMessage>,
    IRecipient<RequestInterrogateMessage>,
    IRecipient<DiskFullMessage>
{
    [RelayCommand]
    private async Task ExportCourtExecutable()
    {
        // The job factory receives this cancellation manager, and the token drawn from it is the
        // one passed to the packager service.
        CancellationManager manager = new();
        ProgressItem item = _ExportCourtJobFactory(manager);
        CancellationToken cancellationToken = manager.GetNextToken();

        try
        {
            CourtProjectSelectionViewModel viewModel = new(Messenger, _Dispatcher);
            bool shouldContinue = await _DialogService.ShowDialog(viewModel);
            // Dismissing the selection dialog ends the export before the progress item is ever set
            // to Processing.
            if (!shouldContinue) return;

            if (CurrentProject.IsModified)
            {
                MessageDialogResult result = await AskSaveProject(true).ConfigureAwait(false);
                // A modified project is packaged only if the user agrees to save and the save
                // succeeds; declining or a failed save ends the export without a message.
                if (result != MessageDialogResult.Affirmative ||
                    !await _ProjectSaveService.SaveProject(CurrentProject, CurrentProject.ProjectFilePath, false)
                        .ConfigureAwait(false)) return;
            }

            // Zip output asks for a file path using the package filter, and any other type asks
            // for a folder, yielding null if none is chosen.
            string? path = viewModel.ExtractType == CountProjectType.Zip
                ? await _DialogService.GetFileSavePath(new DialogData([FileExtensions.PackageFileTypeFilter]))
                : _DialogService.GetDirectoryFromUser()?.FullName;

            // A null, empty or whitespace path means the user cancelled the picker.
            if (string.IsNullOrWhiteSpace(path)) return;

            item.State = ProgressState.Processing;

            FileSystemInfo location = await _ServiceProvider.GetRequiredService<IPackagerService>()
                .GenerateProjectPackageAsync(CurrentProject, path, viewModel.SelectType, viewModel.ExtractType,
                    cancellationToken).ConfigureAwait(false);

            // Success needs either an existing file with a parent directory or an existing
            // directory; any other result is reported to the user as a packaging error.
            if (location is not FileInfo { Exists: true, Directory: not null } and not DirectoryInfo { Exists: true })
            {
                item.State = ProgressState.Failure;
                await _DialogService.ShowErrorAsync(_StringLocalizer.GetString(LocalizationKey.MainWindow_Dialog_CourtExecutable_Packaging_Error_Title), 
                    _StringLocalizer.GetString(LocalizationKey.MainWindow_Dialog_CourtExecutable_Packaging_Error_Message),
                    _StringLocalizer.GetString(LocalizationKey.MainWindow_Dialog_CourtExecutable_Packaging_Error_Suggestions));

                return;
            }

            // For a zip file the containing folder is opened, so a package written to out\case.zip
            // opens out; for a directory the directory itself is opened.
            string openArgument = location switch
            {
                FileInfo files => files.Directory!.FullName,
                _ => location.FullName
            };

            _ProcessManager.StartProcess(openArgument);
            
            item.State = ProgressState.Success;
        }
        catch (OperationCanceledException)
        {
            item.State = ProgressState.Cancelled;
        }
        catch (Exception e)
        {
            // Unexpected exceptions are logged and marked as failure, but no dialog is shown,
            // unlike the missing-output case above.
            item.State = ProgressState.Failure;
            Logger.LogError(e, "Error during court executable package generation!");
        }
    }

    void IRecipient<PreviewReportMessage>.Receive(PreviewReportMessage message) => PreviewReport(message);

    private async void PreviewReport(PreviewReportMessage message)
    {
        ProgressItem? item = null;
        NarrativeReportToolViewModel? viewModel = null;
        Window? hiddenWindow = null;

        // The services are resolved before the IsRunning check, so they are looked up even when
        // the call returns early.
        Locator.GetRequiredServices<IServiceProvider, IPreProcessFileService, IFileMetadataService, IPdfService>(
            out IServiceProvider serviceProvider, out IPreProcessFileService preProcessFileService,
            out IFileMetadataService fileMetadataService, out IPdfService pdfService);

        if (IsRunning) return;

        IsRunning = true;

        // With an initial count of 0 and a maximum of 1, WaitAsync below cannot complete until
        // ContentRendered calls Release.
        SemaphoreSlim semaphore = new(0, 1);

        try
        {
            item = _PreviewPdfJobFactory();
            item.State = ProgressState.Processing;

            try
            {
                using IDisposable deferral = message.GetDeferral();
                // The deferral is disposed when this block ends, after the window has been closed
                // and the item's state set, so the message stays deferred for the whole preview.
                viewModel = ActivatorUtilities.CreateInstance<NarrativeReportToolViewModel>(serviceProvider);
                viewModel.Report = message.Node;

                NarrativeReportToolView view = new()
                {
                    DataContext = viewModel,
                    Width = 1200,
                    Height = 800
                };
                
                // Binding Document to Report makes the view display the report node assigned just
                // above.
                view.SetBinding(NarrativeReportToolView.DocumentProperty, nameof(NarrativeReportToolViewModel.Report));

                // The window is minimized, hidden, kept out of the taskbar, never activated and
                // placed at twice the furthest screen edges, so the view is laid out and rendered
                // without being seen.
                hiddenWindow = new Window
                {
                    WindowState = WindowState.Minimized,
                    WindowStartupLocation = WindowStartupLocation.Manual,
                    SizeToContent = SizeToContent.WidthAndHeight,
                    WindowStyle = WindowStyle.None,
                    ShowInTaskbar = false,
                    ShowActivated = false,
                    Top = Screen.AllScreens.Max(x => x.Bounds.Bottom) * 2,
                    Left = Screen.AllScreens.Max(x => x.Bounds.Right) * 2,
                    Content = view,
                    Visibility = Visibility.Hidden
                };
                
                // ContentRendered releases the semaphore, which signals that the view has been
                // drawn and a PDF can be produced from it.
                hiddenWindow.ContentRendered += (_, _) => semaphore.Release();
                
                hiddenWindow.Show();

                try
                {
                    // The wait is capped at 10 seconds and its result is not checked, so the
                    // preview goes on after a timeout. Resuming on the captured context keeps the
                    // later window calls on the UI thread.
                    await semaphore.WaitAsync(TimeSpan.FromSeconds(10)).ConfigureAwait(continueOnCapturedContext: true);

                    hiddenWindow.UpdateLayout();

                    // A PDF is generated only when the node has no stored preview path, and the
                    // stored file is reused otherwise.
                    if (message.Node.PdfPreviewPath is null)
                    {
                        PdfGenerationInfo info = message.PdfInfo;
                        FileInfo destination = new(info.FilePath);
                        // The destination's parent folder is created first, so generation can
                        // write into a folder that does not yet exist.
                        Directory.CreateDirectory(destination.DirectoryName!);
                        
                        await viewModel.GeneratePdfCommand.ExecuteAsync(message.PdfInfo);
                        
                        // Storing the path lets later previews of the same node skip generation.
                        message.Node.PdfPreviewPath = message.PdfInfo.FilePath;
                    }
                    
                    PdfFileInputNode node = new(message.Node.PdfPreviewPath, _StringLocalizer, Messenger, preProcessFileService,
                        fileMetadataService, pdfService);

                    await InterrogatePdf(node).ConfigureAwait(continueOnCapturedContext: true);
                    
                    item.State = ProgressState.Success;
                }
                catch (OperationCanceledException)
                {
                    item.State = ProgressState.Cancelled;
                }
                catch (Exception ex)
                {
                    item.State = ProgressState.Failure;
                    Logger.LogError(ex, "An unexpected error has occurred during PDF preview!");
                }
                finally
                {
                    // The hidden window is closed on success, cancellation or failure alike.
                    hiddenWindow.Close();
                }
            }
            finally
            {
                // Clearing IsRunning here lets a later preview message run even after this one
                // failed.
                IsRunning = false;
            }
        }
        finally
        {
            semaphore.Dispose();
        }
    }
}
