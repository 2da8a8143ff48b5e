/*
 * Exports a clip from the project map and routes keyboard shortcuts for clip marking.
 * HandlePositionCopy checks the selected camera's clip marks and works out the clip's start and
 * end wall-clock times and a GPS location. It then asks for clip metadata and a destination
 * folder, renders the map overlay, and hands all the files and timing to a CaptureMapVideoMessage
 * sent through the messenger, awaiting its completion. One progress item, tied to a shared
 * cancellation manager, reports the whole run: cancellations end as Cancelled, other errors as
 * Failure with an error dialog. OnKeyPress maps I, O, X and S to commands and forwards any other
 * key to the playing camera's playback view model.
 */
using System.IO;
using System.Windows.Input;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Commands;
using INPUT.Lib.Extensions;
using INPUT.Lib.Models;
using INPUT.Lib.Utilities;
using INPUT.Messages;
using INPUT.Properties;
using INPUT.ViewModels.Dialogs;
using INPUT.ViewModels.Nodes;
using INPUT.Views.Mapping.ProjectMap;
using Microsoft.Extensions.Logging;
using Size = System.Windows.Size;

namespace INPUT.ViewModels.Mapping.ProjectMap;

public partial class ProjectMapViewModel : ObservableObject, IProjectMapSaveData, IHandleKeyPress
{
    #region イベントハンドラ

    #region クリップ
    private async Task HandlePositionCopy(WpfSizeAndViewport sizeAndViewport)
    {
        // The manager goes to the progress item factory, and its token flows into rendering and
        // the capture message, so one cancellation reaches every stage.
        var cancellationManager = new CancellationManager();
        var cancellationToken = cancellationManager.GetNextToken();
        var progressItem = ExecuteClipExportFactory(cancellationManager);
        progressItem.State = ProgressState.Processing;

        try
        {
            progressItem.Progress = 1;

            var selectedCamera = SelectedCamera;

            // If any of the four values is missing, the exception lands in the general catch,
            // which marks the item Failure and shows the error dialog.
            if (selectedCamera?.FirstStream is not { } stream ||
                stream.FileNode?.FileInfo is not {} fileInfo ||
                selectedCamera.ClipStartFrame is not { } clipStartFrame ||
                selectedCamera.ClipEndFrame is not { } clipEndFrame)
            {
                throw new InvalidOperationException("フレームが選択されていません");
            }

            var startTimestamp = clipStartFrame.Timestamp;
            var endTimestamp = clipEndFrame.Timestamp;
            var dateTime = stream.NodeMetadata.GetFileDateTime();

            if (dateTime is not null)
            {
                // A stored timestamp is kept as is. Otherwise it is rebuilt from the file date;
                // for example, position 12.5 with file date 10:00:00 gives 10:00:12.5.
                startTimestamp ??= clipStartFrame.AdjustedTimePosition is { } startPosition
                    ? dateTime.Value.AddSeconds(startPosition)
                    : null;
                endTimestamp ??= clipEndFrame.AdjustedTimePosition is { } endPosition
                    ? dateTime.Value.AddSeconds(endPosition)
                    : null;
            }

            // Without stored timestamps and without a file date, the export stops here.
            if (startTimestamp is null || endTimestamp is null)
            {
                throw new InvalidOperationException("フレームが選択されていません");
            }

            var clipStartTimestamp = startTimestamp.Value;
            var clipEndTimestamp = endTimestamp.Value;

            //  クリップの開始時刻で緯度経度を計算する（取得できない場合はファイルの最初の時刻を利用する）
            GpsLocation? location = stream.FileNode.GpsIndex?
                .GetGpsLocationByTimestamp(clipStartTimestamp, stream.Stream.Index, TimeZoneProvider.Current);
            // The file-level location is used when the GPS index has no fix for the clip start.
            location ??= stream.NodeMetadata.GetLocationLatLong();

            if (location is null)
            {
                throw new InvalidOperationException("緯度情報の取得に失敗しました");
            }

            //  メタデータの作成
            var clipViewModel = MapClipViewModelFactory();
            // For a display name "drive01.mp4" and camera "Front", the title is "drive01_Front";
            // the title later names the output jpg.
            clipViewModel.Metadata.SetTitle($"{Path.GetFileNameWithoutExtension(stream.GetDisplayName())}_{selectedCamera.Name}");
            clipViewModel.Metadata.MergeMetadata(stream.NodeMetadata);

            var dialogResult = await DialogService.ShowDialog(clipViewModel).ConfigureAwait(false);

            // The destination folder is only asked for when the dialog is confirmed, so a
            // dismissed dialog never opens the folder prompt.
            var folderPath = dialogResult ? GetProjectMapImageDirectory() : null;

            // A null folder means the dialog was dismissed or no folder was chosen; the progress
            // item is cancelled without an error dialog.
            if (folderPath is null)
            {
                progressItem.Cancel();
                return;
            }

            //  出力先ファイルの作成
            var destinationFileName = Path.Combine(folderPath.FullName,
                $"{clipViewModel.Metadata.GetTitle()}.jpg");
            // A unique name keeps an existing file with the same title from being overwritten.
            var file = new FileInfo(PathHelper.GetUniqueFileName(destinationFileName));

            //  動画出力
            var renderedFile = await ProjectMapClipService.RenderOutStreamClipAsync(sizeAndViewport.Size,
                sizeAndViewport.ToolbarHeight,
                sizeAndViewport.Viewport,
                fileInfo,
                selectedCamera,
                cancellationToken).ConfigureAwait(false);

            // The GUID names keep the temporary outputs of concurrent exports from colliding.
            var clipDestinationFile =
                new FileInfo(Path.Combine(TempFileManager.GetTempDirectory(), $"{Guid.NewGuid()}.mp4"));

            var sourceFilePath = fileInfo.Metadata.FfmpegUrl ?? fileInfo.SourceFilePath;
            // The audio offset comes from the start frame's position in seconds when known, else
            // from the start time minus the file date, else zero.
            var duration = clipStartFrame.AdjustedTimePosition is {} adjustedTimePosition
                ? TimeSpan.FromSeconds(adjustedTimePosition)
                : dateTime is not null ? clipStartTimestamp - dateTime.Value : TimeSpan.Zero;

            var firstWorkFile =
                new FileInfo(Path.Combine(TempFileManager.GetTempDirectory(), $"{Guid.NewGuid()}.mp4"));
            var secondWorkFile =
                new FileInfo(Path.Combine(TempFileManager.GetTempDirectory(), $"{Guid.NewGuid()}.mp4"));

            // The frame rate falls back to 30 when the stream has no estimate.
            var message = new CaptureMapVideoMessage(clipDestinationFile,
                renderedFile,
                file,
                firstWorkFile,
                secondWorkFile,
                clipViewModel.Metadata,
                progressItem,
                Localizer.GetString(LocalizationKey.FileList_FolderName_ProjectMapClips),
                stream.Stream.EstimatedFramesPerSecond ?? 30d,
                stream.Stream.Index,
                clipStartTimestamp,
                clipEndTimestamp,
                stream.FileNode.GpsIndex,
                location,
                cancellationToken)
            {
                AudioSourceFilePath = sourceFilePath,
                AudioClipOffset = duration,
            };
            
            // Progress stops at 25 here; the capture message handler receives the progress item
            // and carries it on from there.
            const int progressFinish = 25;

            progressItem.Progress = progressFinish;

            Messenger.Send(message);
            // The export ends only when the message is completed or the token is cancelled.
            await message.WaitAsync(token: cancellationToken).ConfigureAwait(false);
        }
        catch (OperationCanceledException)
        {
            // Cancellation is reported as a state only, without an error dialog.
            progressItem.State = ProgressState.Cancelled;
        }
        catch (AggregateException ae)
        {
            progressItem.State = ProgressState.Failure;

            // Flattening also logs exceptions nested inside inner AggregateExceptions.
            foreach (var ex in ae.Flatten().InnerExceptions)
            {
                Logger.LogError(ex, "{CommandName} でエラーが発生しました。");
            }

            await ShowExportClipErrorMessage();
        }
        catch (Exception ex)
        {
            progressItem.State = ProgressState.Failure;
            Logger.LogError(ex, "{CommandName} でエラーが発生しました。");
            await ShowExportClipErrorMessage();
        }
    }

    #endregion

    public async Task OnKeyPress(KeyEventArgs e)
    {
        // Only the S command receives the player size as its parameter.
        var clientParameter = new Size(LastKnownPlayerSize.Width, LastKnownPlayerSize.Height);

        var command = e.Key switch
        {
            Key.I => (HandleMarkInCommand, null),
            Key.O => (HandleMarkOutCommand, null),
            Key.X => (ClearClipMarksCommand, null),
            Key.S => (HandleNewClipCommand, clientParameter),
            _ => default((IAsyncRelayCommand? Command, object? Parameter)?)
        };

        // Unmapped keys are passed on without being awaited, and Handled is not set here.
        if (command is not { } cmd)
        {
            var playbackViewModel = PlayingCamera?.PlaybackViewModel;
            
            if (playbackViewModel is IHandleKeyPress key)
            {
                _ = key.OnKeyPress(e);
            }
            
            return;
        }

        // Handled is set before the first await, because after it the event has already continued
        // its routing.
        e.Handled = true;

        await cmd.Command!.ExecuteIfAbleAsync(cmd.Parameter).ConfigureAwait(false);
    }

    #endregion
}
