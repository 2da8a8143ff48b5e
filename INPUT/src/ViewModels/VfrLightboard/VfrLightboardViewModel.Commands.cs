/*
 * Loads documents or projects in the background and backs the MVVM Toolkit commands for starting a
 * new project and exporting the lightboard PDF report. The export command takes an output path
 * from a dialog built from the current input node's data. It then builds file info, runs the
 * scenario calculations and clamps the upper frame bound to the last calculation index before
 * passing the frame range to the PDF exporter. Once the output file exists on disk, it is sent to
 * the reports output group through the messenger and recorded in the workflow history.
 */
using INPUT.Lib.FileList;
using INPUT.Lib.Messages;
using INPUT.Lib.NodeData;
using INPUT.Models;
using INPUT.Properties;
using INPUT.ViewModels.Nodes;
using INPUT.ViewModels.Workflows;
using CommunityToolkit.Mvvm.Messaging;
using CommunityToolkit.Mvvm.Input;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using INPUT.Localization;

namespace INPUT.ViewModels.VfrLightboard
{
    public partial class VfrLightboardViewModel : NodeOperationViewModelBase, INotifyDataErrorInfo
    {
        /// <summary>
        /// Async void, so callers start the load without being able to await it or catch its
        /// exceptions.
        /// </summary>
        private async void LoadInBackground()
        {
            await CreateOrLoadSingleDocumentToCollection();
        }

        private async void LoadNodeInBackground(IInputNode n)
        {
            await CreateNewProject(n);
        }

        #region Commands

        /// <summary>
        /// MVVM Toolkit Relay Command generator
        /// </summary>
        [RelayCommand(CanExecute = nameof(CalculationsExist))]
        private async void OnNewProjectCommand()
        {
            var dr = await ShowNewProjectWarning();
        }

        /// <summary>
        /// MVVM Toolkit Relay Command generator
        /// </summary>
        [RelayCommand]
        private async Task OnSelectOutputPdfFileCommand()
        {
            // Without an input node, no dialog appears and nothing is exported.
            if (InputNode is { } node)
            {
                var dataModel = DialogData.Pdf with
                {
                    Title = _StringLocalizer.GetString(LocalizationKey.Export_LightboardReport_Text),
                    InitialDirectory = _WorkflowOptions.CurrentValue.BestSaveDirectory(),
                    FileName = string.Format(CultureInfo.InvariantCulture, bvb.pvx(38773), _WorkflowOptions.CurrentValue.DefaultOutputFileName ?? bvb.pvx(38765), _StringLocalizer.GetString(LocalizationKey.Export_LightboardReport_Suffix_Text))
                };

                var dialog = _PdfOutputDialogFactory(new INodeData[] { node.GetData() }, dataModel);

                // ConfigureAwait(false) lets the rest of the method continue on whichever thread
                // completes the dialog task. Only an explicit true result counts as a
                // confirmation, so false or null cancels the export.
                if (await _DialogService.ShowDialog(dialog).ConfigureAwait(false) is true)
                {
                    var outputPath = dialog.OutputPath(node.GetData());

                    try
                    {
                        Logger.Info(bvb.pvx(38762));

                        var fileInfo = await BuildLightboardFileInfo(node);

                        // Calculations is read after this call, so the scenarios must be
                        // calculated before the range check and the export.
                        await CalculateScenarios();

                        if (Calculations.Any() is true)
                        {
                            // Frame indices run from 0 to Count - 1. For example, with 10
                            // calculations and a maximum of 10, the user is warned and the maximum
                            // becomes 9.
                            if (FrameIntervalMaximum >= Calculations.Count)
                            {
                                await _DialogService.ShowMessageAsync(_StringLocalizer.GetString(LocalizationKey.Vfr_IntervalReport_Error_Title), _StringLocalizer.GetString(LocalizationKey.Vfr_IntervalReport_Error_Message, Calculations.Count - 1, Calculations.Count - 1, FrameIntervalMaximum, FrameIntervalMaximum + 1));
                                FrameIntervalMaximum = Calculations.Count - 1;
                            }

                            _ = await _LightboardPdfExporter.ExportData(
                                outputPath,
                                Calculations,
                                fileInfo,
                                FrameIntervalMinimum,
                                FrameIntervalMaximum,
                                dialog.IncludeSignaturePage).ConfigureAwait(false);

                            // The exporter's return value is discarded, so the file's existence is
                            // the only test of success before publishing the report and recording
                            // history.
                            if (File.Exists(outputPath))
                            {
                                Messenger.Send(new SendOutputToInputFileGroupMessage(outputPath, OutputGroup.Reports));
                                _WorkflowHistory.Record(new SimpleHistoryEventMessage()
                                {
                                    Name = _StringLocalizer.GetString(LocalizationKey.VfrLightboard_HistoryMessageName),
                                    Description = _StringLocalizer.GetString(LocalizationKey.VfrLightboard_Pdf_HistoryMessageDescription),
                                    Outputs = new string[] { outputPath }
                                });
                            }
                        }
                    }
                    catch (InvalidOperationException ex)
                    {
                        await _DialogService.ShowMessageAsync(_StringLocalizer.GetString(LocalizationKey.Vfr_PDF_Report_Fail_Title), ex.Message);
                    }
                    catch (Exception ex)
                    {
                        Logger.Error(ex, bvb.pvx(38846));
                    }
                }
            }
        }

        #endregion // Commands
    }
}
