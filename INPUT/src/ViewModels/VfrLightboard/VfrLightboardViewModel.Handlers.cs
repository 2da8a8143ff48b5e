/*
 * Handlers for the lightboard's commands: saving to PDF, Excel or the project, stepping frames,
 * loading report info and lighting interval lights. Most of them pass the work to other members of
 * the class.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using INPUT.Lib.Extensions;
using INPUT.Lib.Indexing;
using INPUT.Properties;
using NLog;

namespace INPUT.ViewModels.VfrLightboard
{
    public partial class VfrLightboardViewModel : NodeOperationViewModelBase, INotifyDataErrorInfo
    {
        private void SaveFileToPdf()
        {
            // The PDF file selection goes through the task runner with no cancellation token, so
            // it cannot be cancelled.
            _TaskRunner.Run(() => OnSelectOutputPdfFileCommand(), CancellationToken.None);
        }

        private static NLog.Logger Logger { get; } = LogManager.GetCurrentClassLogger();
        private static readonly TimeSpan _FrameStepTimeout = TimeSpan.FromSeconds(15);

        private bool Handle(FrameStep step)
        {
            // Only reports whether the step is allowed; it does not move the frame.
            return CanStepFrame(step);
        }

        private void Handle()
        {
            SaveFileToPdf();
        }

        private bool HandleLoadCompleted(Task task)
        {
            // The assignment's value is returned, so this clears IsLoading and always returns
            // false.
            return IsLoading = false;
        }

        /// <summary>
        /// Turns on the interval lights that share the index of the given light.
        /// </summary>
        private void ShowCurrentVfrLight(VfrLight light)
        {
            var lights = LightFrames.IntervalLights
                .Where(l => l.Index == light.Index);
            // Lights with other indices keep their current state and are not switched off.
            lights.ForEach(y => y.IsOn = true);

        }

        private async void OnLoadReportInfo()
        {
            await CreateOrLoadSingleDocumentToCollection();
        }

        private async void OnStepFrame(FrameStep step)
        {
            // The target is the current frame index plus the step's integer value, or 0 plus the
            // step when there is no frame; for example, frame 3 with a step of 1 targets 4.
            await LightboardStep((LightFrames.Frame?.Index ?? 0) + (int)step).ConfigureAwait(false);
        }

        private async void OnSaveFileToExcel()
        {
            await WriteExpertWorkbook();
        }

        private async void OnSave()
        {
            await SaveProject();
        }

    }
}
