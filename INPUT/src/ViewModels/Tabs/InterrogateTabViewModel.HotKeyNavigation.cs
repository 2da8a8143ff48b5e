/*
 * Hot-key handlers for the interrogate tab that turn a key press into a jump, playback, mark or
 * subclip action on the current stream, file or marked section. They hand off to shared view-model
 * routines, and several do nothing when the index, marks or video streams they need are missing.
 */
using CommunityToolkit.Mvvm.Input;
using INPUT.Lib.Indexing;
using INPUT.Lib.Models;
using INPUT.Lib.Models.Framing;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Key = System.Windows.Input.Key;

namespace INPUT.ViewModels.Tabs;

public partial class InterrogateTabViewModel
{
    private async Task JumpToFirstOrLastFrame(Key fromHotKey)
    {
        IIndex? index = CurrentStreamNode?.FileNode.Index;

        if (index is null)
        {
            return;
        }

        // Re-reads the node, falling back to stream 0 if it has been cleared since the index was
        // read.
        int streamIndex = CurrentStreamNode?.Stream.Index ?? 0;

        Frame? frame = null;

        // Keys other than Home and End leave the frame null, so nothing is jumped to.
        switch (fromHotKey)
        {
            case Key.Home:
                frame = await index.GetFirstFrame(streamIndex);
                break;
            case Key.End:
                frame = await index.GetLastFrame(streamIndex);
                break;
        }

        if (frame is not null)
        {
            // The jump cannot be cancelled.
            await JumpTo(frame, CancellationToken.None);
        }
    }

    [RelayCommand]
    public async Task PlayMarkInAsync()
    {
        MarkedSection? section = GetCurrentMarkedSection(false, Subclip);

        if (section is { MarkIn: not null, MarkOut: not null })
        {
            // Looping is turned on before playback starts, and only for sections with both marks
            // set.
            LoopInOutMarks = true;
            _ = await VideoPlayerViewModel.PlayFromFrameAsync(section.MarkIn.MarkedFrame, false, default).ConfigureAwait(false);
        }
    }

    private async Task _SetMarkIn()
    {
        await SetMarkIn(default);
    }

    private async Task NewSubclipFromHotKey(bool? fromHotKey)
    {
        // A null argument skips tracking but still creates the subclip.
        if (fromHotKey.HasValue)
        {
            _Telemetry.TrackEvent("TelemetryEvent", new Dictionary<string, string> { { "TelemetryProperty", fromHotKey.ToString() } }, null);
        }

        await NewSubclip().ConfigureAwait(false);
    }

    private async Task NextMarkerIfVideoAsync()
    {
        if (CurrentFileHasVideoStreams)
        {
            await SeekNextMarker().ConfigureAwait(false);
        }
    }

    private async Task PreviousMarkerIfVideoAsync()
    {
        if (CurrentFileHasVideoStreams)
        {
            await FocusMarker().ConfigureAwait(false);
        }
    }
}
