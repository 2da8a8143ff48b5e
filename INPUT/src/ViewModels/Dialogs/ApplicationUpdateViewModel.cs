/*
 * Runs the dialog that offers an application update and drives its download and install.
 * Initialize stores the pending update and the forced flag; these enable UpdateCommand and choose
 * the header text. When the command runs it does one of four things. It closes the dialog if no
 * update is stored or another non-failed download job exists. For a forced update it downloads
 * inside the dialog. Otherwise it hands the download to the task runner and closes.
 * DownloadAndApply reports download progress to both the dialog and a progress job, then asks
 * about restarting, and logs and reports any failure.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;

using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;

using INPUT.Interfaces;
using INPUT.Localization;
using INPUT.Lib.Services;
using INPUT.Lib.Utilities;
using INPUT.Models;
using INPUT.Properties;
using INPUT.Services;

using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;

using MahApps.Metro.Controls.Dialogs;

namespace INPUT.ViewModels.Dialogs
{
    public partial class ApplicationUpdateViewModel : DialogViewModel
    {
        private readonly IDialogService _DialogService;
        private readonly ILocalizer _StringLocalizer;
        private readonly ILogger<ApplicationUpdateViewModel> _Logger;
        private readonly ITaskRunner _TaskRunner;
        private readonly INorderioUpdateManager _UpdateManager;
        /// <summary>
        /// Called once per download, so each run gets its own DownloadUpdateJob to carry its state
        /// and progress.
        /// </summary>
        private readonly Func<DownloadUpdateJob> _UpdateJobFactory;
        private readonly IOptions<InvestigateWebOptions> _WebOptions;
        /// <summary>
        /// Its AllProgressItems list is searched by Update for download jobs that have not failed,
        /// which blocks a second concurrent update.
        /// </summary>
        private readonly JobProgressViewModel _JobProgressViewModel;

        /// <summary>
        /// Stays null until Initialize runs, and CanExecuteUpdate refuses to run the command while
        /// it is null.
        /// </summary>
        private IApplicationUpdate? _ApplicationUpdate;

        //Header text (update available or forced update)
        [ObservableProperty]
        [NotifyPropertyChangedFor(nameof(HeaderText))]
        private bool _ForcedUpdate;

        //Notify when completed
        [ObservableProperty] private bool _NotifyDownloadComplete = true;

        // Update in progress
        [ObservableProperty]
        [NotifyCanExecuteChangedFor(nameof(UpdateCommand))]
        private bool _DownloadInProgress;

        //New Version
        [ObservableProperty] private string? _NewVersion;
        [ObservableProperty] private string? _UpdateText;
        /// <summary>
        /// Null until the first progress callback, then holds the last percentage reported by the
        /// update manager.
        /// </summary>
        [ObservableProperty] private int? _UpdateProgress;

        public ApplicationUpdateViewModel(IDialogService dialogService,
                                          ILocalizer stringLocalizer,
                                          ILogger<ApplicationUpdateViewModel> logger,
                                          IMessenger messenger,
                                          IDispatcher dispatcher,
                                          ITaskRunner taskRunner,
                                          INorderioUpdateManager updateManager,
                                          Func<DownloadUpdateJob> updateJobFactory,
                                          IOptions<InvestigateWebOptions> webOptions,
                                          JobProgressViewModel jobProgressViewModel) : base(messenger, dispatcher)
        {
            // The messenger and dispatcher go straight to the base class and are not checked here.
            ArgumentNullException.ThrowIfNull(dialogService);
            ArgumentNullException.ThrowIfNull(stringLocalizer);
            ArgumentNullException.ThrowIfNull(logger);
            ArgumentNullException.ThrowIfNull(taskRunner);
            ArgumentNullException.ThrowIfNull(updateManager);
            ArgumentNullException.ThrowIfNull(updateJobFactory);
            ArgumentNullException.ThrowIfNull(webOptions);
            ArgumentNullException.ThrowIfNull(jobProgressViewModel);

            _DialogService = dialogService;
            _StringLocalizer = stringLocalizer;
            _Logger = logger;
            _TaskRunner = taskRunner;
            _UpdateManager = updateManager;
            _UpdateJobFactory = updateJobFactory;
            _WebOptions = webOptions;
            _JobProgressViewModel = jobProgressViewModel;
        }

        /// <summary>
        /// This must be called before the update can run. Because _ApplicationUpdate is a plain
        /// field, the command would not re-query CanExecute without the explicit notify at the end.
        /// </summary>
        public void Initialize(IApplicationUpdate appUpdate, bool forceUpdate)
        {
            _ApplicationUpdate = appUpdate;

            //Header
            ForcedUpdate = forceUpdate;

            NewVersion = appUpdate.NewVersion.ToDisplayString();

            //Notify as complete
            UpdateCommand.NotifyCanExecuteChanged();
        }

        /// <summary>
        /// Falls back to an empty string when the assembly has no title, so HeaderText still
        /// formats.
        /// </summary>
        public string ApplicationName => AssemblyEx.GetAssemblyTitle() ?? "";
        public string HeaderText
        {
            get
            {
                // ForcedUpdate raises a change notification for HeaderText, so this text is
                // re-read whenever the flag changes.
                if (ForcedUpdate) return _StringLocalizer.GetString(LocalizationKey.ApplicationUpdate_ForcedUpdate_Message_Text, ApplicationName);
                return _StringLocalizer.GetString(LocalizationKey.ApplicationUpdate_AvailableUpdate_Message_Text, ApplicationName);
            }
        }

        public string CurrentVersion
        {
            get
            {
                string currentVersion = AssemblyEx.GetAssemblyVersion() ?? "";
                if (Version.TryParse(currentVersion, out Version? asmVer)) return asmVer.ToString(3);
                return currentVersion;
            }
        }

        private IAsyncRelayCommand? updateCommand;
        public IAsyncRelayCommand UpdateCommand
        {
            // Created lazily once. It re-checks CanExecuteUpdate whenever DownloadInProgress
            // changes or Initialize notifies it.
            get => updateCommand ??= new AsyncRelayCommand(Update, CanExecuteUpdate);
        }

        /// <summary>
        /// Allows the command only after Initialize has supplied an update and while no forced
        /// download is running.
        /// </summary>
        private bool CanExecuteUpdate() => DownloadInProgress is false && _ApplicationUpdate is not null;

        private async Task DownloadAndApply(IApplicationUpdate appUpdate, bool optionalRestart)
        {
            // The job starts in the Download phase as Processing, so progress listeners can show
            // it before any bytes arrive.
            DownloadUpdateJob job = _UpdateJobFactory();

            //Job details
            job.CurrentUpdateState = DownloadUpdateJob.UpdateState.Download;
            job.State = ProgressState.Processing;
            try
            {
                //Update the ui to match
                void DownloadProgress(int progress)
                {
                    // A report of 40 sets the dialog text, the dialog progress value and the job
                    // progress all to 40.
                    UpdateText = _StringLocalizer.GetString(LocalizationKey.ApplicationUpdate_UpdateText_Downloading_Text, progress);
                    UpdateProgress = progress;
                    job.Progress = progress;
                }

                //Download the file
                await _UpdateManager.DownloadUpdateAsync(appUpdate, DownloadProgress).ConfigureAwait(false);

                UpdateText = _StringLocalizer.GetString(LocalizationKey.ApplicationUpdate_UpdateText_FinalizingInstall_Text);
                // Once the download finishes, the job moves to the Apply phase with progress reset
                // to 0 while the restart prompt is shown.
                job.CurrentUpdateState = DownloadUpdateJob.UpdateState.Apply;
                job.Progress = 0;
                job.State = ProgressState.Processing;

                // If we are done with the update, prompt to restart the app
                if (await RestartMessage(optionalRestart).ConfigureAwait(false) == MessageDialogResult.Affirmative)
                {
                    // The update is applied only on an affirmative answer. If the user picks
                    // Later, nothing is applied, yet the job still ends as Success.
                    _UpdateManager.ApplyUpdateAndRestart(appUpdate);
                }

                //Update status
                job.State = ProgressState.Success;
            }
            catch (Exception ex)
            {
                //Update job status
                job.State = ProgressState.Failure;

                // Failures in the download, the restart prompt or the apply step all land here.
                // They mark the job Failure, which stops the job from blocking a later attempt.
                _Logger.LogError(ex, $"App update failed while downloading and updating3");
                await ShowErrorDialog().ConfigureAwait(false);
            }
        }

        private async Task<MessageDialogResult> RestartMessage(bool optional)
        {
            MetroDialogSettings mds = new MetroDialogSettings()
            {
                AffirmativeButtonText = _StringLocalizer.GetString(LocalizationKey.ApplicationUpdate_Dialog_UpdateComplete_RestartNow),
                NegativeButtonText = _StringLocalizer.GetString(LocalizationKey.ApplicationUpdate_Dialog_UpdateComplete_Later),
                DefaultButtonFocus = MessageDialogResult.Affirmative,
            };

            // For an optional restart the prompt shows Restart now and Later buttons; for a forced
            // update it shows only the affirmative button.
            return await _DialogService.ShowMessageAsync(_StringLocalizer.GetString(LocalizationKey.ApplicationUpdate_Dialog_UpdateComplete_Title_Text),
                                                         _StringLocalizer.GetString(LocalizationKey.ApplicationUpdate_Dialog_UpdateComplete_Message_Text),
                                                         optional ? MessageDialogStyle.AffirmativeAndNegative : MessageDialogStyle.Affirmative,
                                                         mds).ConfigureAwait(true);
        }

        private async Task ShowErrorDialog()
        {
            // The failure message is formatted with a fixed product label and the support email
            // address taken from the web options.
            await _DialogService.ShowMessageAsync(_StringLocalizer.GetString(LocalizationKey.ApplicationUpdate_Dialog_UpdateFailed_Title_Text),
                                                 _StringLocalizer.GetString(LocalizationKey.ApplicationUpdate_Dialog_UpdateFailed_Message_Text,
                                                 "ESRI NORDERIO Desktop Update",
                                                 _WebOptions.Value.EmailSupport)).ConfigureAwait(true);

        }

        //Update now
        private async Task Update()
        {
            //No update
            if (_ApplicationUpdate is null)
            {
                // With nothing to install, the error is logged and the dialog is closed through
                // AffirmativeCommand.
                _Logger.LogError($"ApplicationUpdate is null");
                AffirmativeCommand.Execute(null);
            }
            // if we have any updates running
            else if (_JobProgressViewModel.AllProgressItems.OfType<DownloadUpdateJob>().Any(x => x.State != ProgressState.Failure))
            {
                // Any existing DownloadUpdateJob that has not failed, whether still processing or
                // already successful, blocks another run. The user is told, and then the dialog
                // closes.
                string title = _StringLocalizer.GetString(LocalizationKey.ApplicationUpdate_Title_Text);
                string message = _StringLocalizer.GetString(LocalizationKey.ApplicationUpdate_Dialog_AlreadyInProgress);
                await _DialogService.ShowMessageAsync(title, message).ConfigureAwait(false);
                AffirmativeCommand.Execute(null);
            }
            else
            {
                if (ForcedUpdate)
                {
                    // For a forced update the dialog stays open and shows progress. Setting this
                    // flag disables the command, so it cannot be started twice.
                    DownloadInProgress = true;
                    await DownloadAndApply(_ApplicationUpdate, false).ConfigureAwait(false);
                }
                else
                {
                    // The call is not awaited, so the dialog closes at once while the download
                    // continues through the task runner. Its progress is shown through the job,
                    // and the restart stays optional.
                    _TaskRunner.RunAsync(async () => await DownloadAndApply(_ApplicationUpdate, true).ConfigureAwait(false));
                    AffirmativeCommand.Execute(null);
                }
            }
        }
    }
}
