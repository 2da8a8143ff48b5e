using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using MahApps.Metro.Controls.Dialogs;
using INPUT.Lightboard;
using INPUT.Messages;
using System.Windows;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Properties;

namespace INPUT.ViewModels.VfrLightboard
{
    /// <summary>
    /// ViewModel for the VFR Lightboard
    /// </summary>
    public partial class VfrLightboardViewModel : NodeOperationViewModelBase, INotifyDataErrorInfo
    {
        private async Task CalculateScenarios()
        {
            Logger.Info("CalculateScenarios Start");
            // Cleared before the await, so while the calculation runs the list is empty rather
            // than holding stale scenarios.
            Calculations.Clear();
            // ConfigureAwait(false) means the lines after this await may run off the UI thread, so
            // Calculations is filled from a pool thread.
            List<LightboardCalculation> result = await _LightboardCalculator.CalculateLightboardData(LightFrames, RollingShutterDirection).ConfigureAwait(continueOnCapturedContext: false);
            Calculations.AddRange(result);
            Logger.Info($"CalculateScenarios Completed: {Calculations.Count}");
        }

        private async Task<MessageDialogResult> ShowNewProjectWarning()
        {
            MessageDialogResult messageDialogResult = await _DialogService.ShowMessageAsync(_StringLocalizer.GetString(LocalizationKey.Workflow_Dialog_Warning_Title_Text), _StringLocalizer.GetString(LocalizationKey.VfrLightboard_NewProjectWarning_Text), MessageDialogStyle.AffirmativeAndNegative, new MetroDialogSettings
            {
                AffirmativeButtonText = _StringLocalizer.GetString(LocalizationKey.VfrLightboard_NewProjectButton_Text),
                NegativeButtonText = _StringLocalizer.GetString(LocalizationKey.Cancel_Button_Text)
            }).ConfigureAwait(continueOnCapturedContext: false);
            // The tool is reset only when the user confirms; cancelling or dismissing leaves the
            // current project untouched.
            if (messageDialogResult == MessageDialogResult.Affirmative)
            {
                ResetVfrTool();
            }

            return messageDialogResult;
        }

        /// <summary>
        /// Returns the tool to its empty state: no node, crop, frames, previews or calculations,
        /// and the wizard back on its first page.
        /// </summary>
        private void ResetVfrTool()
        {
            InputNode = null;
            _LoadResult = null;
            Calculations.Clear();
            LedPreview = null;
            FramePreview = null;
            // The fields are set directly, so no LED update starts for the cleared crop.
            _CropRegion = Rect.Empty;
            OnPropertyChanged(nameof(CropRegion));
            _LightFrames = new VfrFrameCollection(BoardVersion);
            OnPropertyChanged(nameof(LightFrames));
            Messenger.Send(new ResetVfrLightboardMessage());
        }

        /// <summary>
        /// A new project is offered once the current one has calculations.
        /// </summary>
        private bool CalculationsExist() => Calculations.Count > 0;

        public IEnumerable GetErrors(string propertyName)
        {
            // A null, empty or blank name yields no errors rather than entity-level errors.
            if (string.IsNullOrWhiteSpace(propertyName))
            {
                yield break;
            }

            // At most one entry is yielded per property, the stored object itself, whatever it
            // holds.
            if (_ValidationErrors.TryGetValue(propertyName, out object value))
            {
                yield return value;
            }
        }
    }
}
