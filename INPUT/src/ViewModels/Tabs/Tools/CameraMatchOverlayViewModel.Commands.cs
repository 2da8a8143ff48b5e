/*
 * Holds the command handlers for the camera-match overlay. SaveData moves the step workflow
 * forward and, depending on the current step, asks for confirmation, a save choice or a
 * margin-of-error PDF path. Process writes the overlay sequence file. Both run their long work
 * between Start and a Complete in a finally block, so Complete runs even when the work throws.
 * SaveData ends by incrementing CurrentStepIndex, except on cancel paths and in the PickKnownLines
 * branch when its data exists; a successful export there jumps straight to Crop.
 */
using System.Text;
using Norderio.Partner.Api.Client.Evidence.Model;
using Norderio.Partner.Api.Client.Transcription.Model;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Extensions;
using INPUT.Models;
using INPUT.Properties;
using INPUT.Services;
using INPUT.ViewModels.Dialogs;
using INPUT.ViewModels.Workflows;
using INPUT.Views.Diagram;
using MahApps.Metro.Controls.Dialogs;
using OpenCvSharp;
using IO = System.IO;

namespace INPUT.ViewModels.Tabs.Tools;

public partial class CameraMatchOverlayViewModel : ObservableRecipient, IHandleKeyPress, IDiagramDataSource
{
	#region Commands
	/// <summary>
	/// A case that breaks, and any step not listed in the switch, falls through to the step
	/// increment at the end.
	/// </summary>
	[RelayCommand]
	private async Task SaveData()
	{
		CameraMatchStep step = this.CurrentStepIndex;
		switch (step)
		{
			case CameraMatchStep.PickPoints:
				{
					// Confirmation is asked only for an oversized overlay, and any result other
					// than Negative still advances the step.
					if (this.IsOverlayImageLargerThanBase())
					{
						MessageDialogResult dimensionsResult = await this._DialogService.ShowMessageAsync(
							this._StringLocalizer.GetString(LocalizationKey.CameraMatchOverlay_IncorrectPixelDimensionsDialog_Title_Text),
							this._StringLocalizer.GetString(LocalizationKey.CameraMatchOverlay_IncorrectPixelDimensionsDialog_Message_Text),
							MessageDialogStyle.AffirmativeAndNegative,
							new MetroDialogSettings()
							{
								AffirmativeButtonText = this._StringLocalizer.GetString(LocalizationKey.Dialog_IUnderstandButton_Text),
								NegativeButtonText = this._StringLocalizer.GetString(LocalizationKey.Cancel_Button_Text),
								ColorScheme = MetroDialogColorScheme.Theme,
							});

						if (dimensionsResult == MessageDialogResult.Negative)
						{
							return;
						}
					}

					break;
				}
			case CameraMatchStep.Crop:
				{
					string title = this._StringLocalizer.GetString(LocalizationKey.CameraMatchOverlay_SaveDialog_Title_Text);
					string message = this._StringLocalizer.GetString(LocalizationKey.CameraMatchOverlay_SaveDialog_Message_Text);
					string affirmativeButton = this._StringLocalizer.GetString(LocalizationKey.Dialog_Save_Text);
					string negativeButton = this._StringLocalizer.GetString(LocalizationKey.CameraMatchOverlay_SaveDialog_NegativeButton_Text);
					string cancelButton = this._StringLocalizer.GetString(LocalizationKey.Cancel_Button_Text);

					MessageDialogResult result = await this._DialogService.ShowMessageAsync(
						title,
						message,
						MessageDialogStyle.AffirmativeAndNegativeAndSingleAuxiliary,
						new()
						{
							AffirmativeButtonText = affirmativeButton,
							NegativeButtonText = negativeButton,
							FirstAuxiliaryButtonText = cancelButton
						});

					// Affirmative saves the results and then advances, the negative button
					// advances without saving, and the auxiliary Cancel button leaves the step
					// unchanged.
					switch (result)
					{
						case MessageDialogResult.Affirmative:
							{
								await this.SaveCameraMatchResults().ConfigureAwait(false);
								break;
							}
						case MessageDialogResult.FirstAuxiliary:
							return;
					}

					break;
				}
			case CameraMatchStep.PickKnownLines:
				{
					// If the original overlay image or the accuracy result is missing, the branch
					// breaks and the step simply advances.
					if (this._OriginalOverlayImage is not null && this.ScannerAccuracy is not null)
					{
						PdfOutputViewModel dialog = this._PdfOutputDialogFactory(DialogData.Pdf with
						{
							Title = this._StringLocalizer.GetString(LocalizationKey.Workflow_CameraMatchOverlay_MarginOfError_Text),
							InitialDirectory = this._WorkflowOptions.CurrentValue.BestSaveDirectory(),
							FileName = $"{this._WorkflowOptions.CurrentValue.DeTokenDefaultOutputFileName()}{this._StringLocalizer.GetString(LocalizationKey.Export_CameraMatchMarginOfError_Suffix_Text)}",
						});

						if (await this._DialogService.ShowDialog(dialog).ConfigureAwait(true))
						{
							string? path = dialog.OutputPath();

							// A blank or missing path acts like a cancel, so nothing is exported
							// and the step stays where it is.
							if (string.IsNullOrWhiteSpace(path) is false)
							{
								this.Start();

								try
								{
									if (await this._DataManager.ExportData(
										path,
										this._OriginalOverlayImage,
										this.ScannerAccuracy,
										this.MeasuredLines,
										dialog.IncludeSignaturePage) is false)
									{
										// The finally block still runs here, so Complete is
										// called, but no history is recorded and the step does not
										// move to Crop.
										return;
									}

									this._WorkflowHistory.Record(new SimpleHistoryEventMessage()
									{
										Name = this._StringLocalizer.GetString(LocalizationKey.CameraMatchOverlay_HistoryMessageName),
										Description = this._StringLocalizer.GetString(LocalizationKey.CameraMatchOverlay_MoE_HistoryMessageDescription),
										Outputs = [path],
									});
								}
								finally
								{
									this.Complete();
								}

								// After a successful export the workflow goes back to Crop
								// directly instead of incrementing.
								this.CurrentStepIndex = CameraMatchStep.Crop;
							}
						}

						// Every outcome of this branch returns here, so the increment below never
						// applies to it.
						return;
					}

					break;
				}
		}

		// Moves to the enum value that follows the current step.
		this.CurrentStepIndex++;
	}

	[RelayCommand(CanExecute = nameof(CanProcess))]
	private async Task Process()
	{
		Mat? baseImage = this.BaseImage;

		// The method checks its inputs again, so it exits without a base image or when the output
		// node has no inputs.
		if (baseImage is null || this._OutputNode.Inputs.Any() is false)
		{
			return;
		}

		// A null result from the save dialog skips processing entirely; the dialog is set up with
		// the overlay sequence extension.
		if (await this._DialogService.GetFileSavePath(new(OverlaySequenceFileExtension)) is { } fileName)
		{
			this._Telemetry.TrackEvent(TelemetryEvents.SaveCameraMatchButtonClicked);
			// Start is always matched by Complete in the finally block, even if ProcessCameraMatch
			// throws.
			this.Start();

			try
			{
				await this.ProcessCameraMatch(new(fileName), baseImage);
			}
			finally
			{
				this.Complete();
			}
		}
	}
	#endregion
}
