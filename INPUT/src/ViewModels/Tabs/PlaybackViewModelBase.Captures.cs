/*
 * Adds a capture at the current video position and starts a transcript for it. The frame is read
 * first, the player is paused if running, and the capture is added on the UI dispatcher. The
 * newest capture then gets a frame image from a player element, or else the remembered frame.
 * Failures are logged, not thrown.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Esri.ArcGISRuntime.Data;
using Esri.ArcGISRuntime.Geometry;
using INPUT.Common;
using INPUT.Views.Mapping.ProjectMap;
using Microsoft.Extensions.Logging;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Services;
using static INPUT.Configuration.AppSettings;

namespace INPUT.ViewModels.Tabs;

public abstract partial class PlaybackViewModelBase : ObservableRecipient, IHandleKeyPress
{
  private async Task AddCaptureWithTranscriptionAsync(bool? fromHotkey)
  {
    // Telemetry is sent only when the caller states whether a hotkey was used; null skips it.
    if (fromHotkey.HasValue)
    {
      _Telemetry.TrackEvent(EventNames.AddCaptureViaHotkey,
        new Dictionary<string, string>
        {
          ["ViaHotkey"] = fromHotkey.ToString()
        });
    }
    // Read before pausing, so the fallback below holds the frame shown when the request came in.
    var frame = CurrentFrame;
    try
    {
      if (VideoPlayerViewModel.IsPaused)
        await AddCaptureOnDispatcherAsync();
      else
        await PauseAndAddCaptureAsync();
    }
    catch (Exception e)
    {
      Logger.LogError(e, "Failed to add capture");
    }

    async Task PauseAndAddCaptureAsync()
    {
      await ToggleVideoPlayStateAsync();
      await AddCaptureOnDispatcherAsync();
    }

    async Task AddCaptureOnDispatcherAsync()
    {
      await Application.Current.Dispatcher.InvokeAsync(async () =>
      {
        try
        {
          await AddCaptureAsync(Velo.Evidence.Models.CaptureSource.Current);
          await Task.Delay(50);
          // Takes the last capture as the one just added; an entry that is not a Capture gives
          // null and skips image and transcript.
          var last = Project.Captures.LastOrDefault() as Capture;
          if (last is not null)
          {
            last.ImageFrame = VideoPlayerViewModel.FFPlayerElement?.CurrentFrame
                              ?? VideoPlayerViewModel.FFPlayerControl?.CurrentFrame
                              ?? frame;
            // Not awaited, so transcription errors are not caught by the handler below.
            _ = CreateCaptureTranscriptAsync(last);
          }
        }
        catch (Exception e)
        {
          Logger.LogError(e, "Failed add capture transcriber");
        }
      });
    }
  }
}
