/*
 * Turns a player position event into seconds measured from the engine's playback start time. It
 * returns null when the current file's metadata uses byte seeking.
 */
using System;
using Norderio.Investigate.Player.Common;
using INPUT.Lib.Models;

namespace INPUT.ViewModels.Ffplay;

public static class PlayerExtensions
{
    public static double? GetPosition(this PositionChangedEventArgs args, VideoFileInfo currentFile)
    {
        // A missing start counts as zero; for example, a position of 12.5 s with a start of 2 s
        // gives 10.5.
        var position = args.Position - (args.EngineState.PlaybackStartTime ?? TimeSpan.Zero);
        var number = position.TotalSeconds;
        if (currentFile is null)
        {
            return number;
        }
        if (currentFile.Metadata is { SeekMode: SeekMode.Bytes })
        {
            return null;
        }
        return number;
    }
}
