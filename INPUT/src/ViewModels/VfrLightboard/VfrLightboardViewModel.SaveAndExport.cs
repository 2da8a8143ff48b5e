/*
 * Saves the lightboard project and exports the calculated scenario results as an Excel workbook or
 * CSV file. Saving packs the lightboard, frames, crop region, interval lights, optional subclip
 * and file paths into LightboardSaveData and passes it to the project service, with the busy flag
 * set throughout. Export asks for a path, calculates scenarios, writes into a temporary file, then
 * moves that file to the chosen path, announces it to the worksheet output group and records a
 * history entry. Failures end up in dialogs or the log instead of propagating.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Excel;
using INPUT.Lib.Extensions;
using INPUT.Lib.FileList;
using INPUT.Lib.Messages;
using INPUT.Models;
using INPUT.Properties;
using INPUT.ViewModels.Nodes;
using INPUT.ViewModels.Workflows;

namespace INPUT.ViewModels.VfrLightboard;

public partial class VfrLightboardViewModel : NodeOperationViewModelBase, INotifyDataErrorInfo
{
    [RelayCommand]
    private async Task SaveProject()
    {
        ProgressBarText = _StringLocalizer.GetString(LocalizationKey.VfrLightboard_ProjectBusy_Saving_Text);
        IsProjectBusy = true;
        try
        {
            // Only file-based input nodes can be saved; any other node gets the failure dialog
            // instead.
            if (InputNode is BaseFileInputNode subclipNode)
            {
                // Subclip stays null when the node is not an ISubclipNode.
                var subclip = (subclipNode as ISubclipNode)?.Subclip;
                LightboardSaveData data = new(LightFrames.Lightboard, LightFrames, subclipNode.FilePath ?? "", CropRegion,
                    LightFrames.IntervalLights.ToList(), subclip, subclipNode.OriginalFilePath);
                await _LightboardProjectService.SaveAsync(data);
            }
            else
            {
                await _DialogService.ShowMessageAsync(_StringLocalizer.GetString(LocalizationKey.VfrLightboard_SaveProjectFailed_Title),
                    _StringLocalizer.GetString(LocalizationKey.VfrLightboard_SaveProjectFailed_Text));
            }
        }
        catch (Exception e)
        {
            await _DialogService.ShowMessageAsync(_StringLocalizer.GetString(LocalizationKey.VfrLightboard_SaveProjectFailed_Title), $"");

            Logger.Error(e, "Failed to save project.");
        }
        finally
        {
            // Clears the busy flag even when saving threw.
            IsProjectBusy = false;
        }
    }

    /// <summary>
    /// The toolkit keeps this command from starting again while an export is still running.
    /// </summary>
    [RelayCommand(AllowConcurrentExecutions=false)]
    private async Task WriteExpertWorkbook()
    {
        string? filename = await _DialogService.GetFileSavePath(DialogData.ExcelNoCsv);
        // A null path ends the command with nothing written.
        if (filename is null)
        {
            return;
        }
        try
        {
            Logger.Info("Attempting to write worksheet...");
            string tempFile = new DirectoryInfo(_TempFileManager.GetTempDirectory()).NewRandomFile(null).FullName;
            using (var tempFs = File.Create(tempFile))
            {
                await CalculateScenarios();

                bool success = false;
                var writer = new FinalWorksheetWriter(null);
                // The check ignores case, so "out.CSV" takes the CSV path; any other extension, or
                // none, writes Excel.
                if (Path.GetExtension(filename).Equals(".csv", StringComparison.OrdinalIgnoreCase))
                {
                    success = await writer.ConvertExcelToCSV(Calculations, tempFs).ConfigureAwait(false);
                }
                else
                {
                    success = await writer.WriteExcelOutputReport(Calculations, tempFs).ConfigureAwait(false);
                }

                if (!success)
                {
                    Logger.Info("Failed to write expert worksheet.");
                    await ShowErrorDialog(_StringLocalizer.GetString(LocalizationKey.Vfr_ExcelCSV_ExportFail_Title));
                    return;
                }
            }

            // Runs after the using block has closed the temp stream, and replaces any existing
            // file at the chosen path.
            File.Move(tempFile, filename, true);
            Messenger.Send(new SendOutputToInputFileGroupMessage(filename, OutputGroup.WorksheetOutputs));

            Logger.Info("Successfully wrote worksheet.");
            _WorkflowHistory.Record(new SimpleHistoryEventMessage
            {
                Name = _StringLocalizer.GetString(LocalizationKey.VfrLightboard_HistoryMessageName),
                Description = _StringLocalizer.GetString(LocalizationKey.VfrLightboard_Excel_HistoryMessageDescription),
                Outputs = [filename]
            });
        }
        catch (ArgumentException e)
        {
            // Argument and IO errors are shown to the user; other exceptions are only logged.
            await ShowErrorDialog(e.Message);
        }
        catch (IOException e)
        {
            await ShowErrorDialog(e.Message);
        }
        catch (Exception e)
        {
            Logger.Error(e, "Failed to write worksheet.");
        }
    }
}
