/*
 * Converts a fractional playback position into a byte offset within the current source file.
 */
#region

using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using INPUT.Lib;
using INPUT.Lib.Models;
using INPUT.Views.Interrogate;
using Microsoft.Extensions.Logging;
using Polly;
using System;
using System.IO;
using System.Windows;
using Telerik.Windows.Controls;
using AudioVisual = INPUT.Views.Interrogate.AudioVisual;

#endregion


namespace INPUT.ViewModels.Ffplay;

public partial class VideoPlayerViewModel : ObservableRecipient, IUseVideoPlayer
{
    private long GetBytePosition(double position)
    {
        var bytePosition = 0L;
        
        // With no video stream open the result stays 0, the start of the file.
        if (VideoStream is not null)
        {
            // Scales by the file's size on disk and rounds, e.g. 0.25 of a 1,000,000-byte file
            // gives 250,000.
            bytePosition = (long)Math.Round(position * new FileInfo(File?.SourceFilePath ?? "").Length);
        }

        return bytePosition;
    }
}
