/*
 * A view model for editing the timestamp of one video frame. The constructor asks the converter
 * for the frame's current time, accepting either a DateTime or a FrameTimestamp. Any other result
 * leaves the frame time unset. Each later change to FrameTime is converted back through the same
 * converter into the start time of the file.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using INPUT.Interfaces;
using INPUT.Lib.Models;
using INPUT.Lib.Models.Framing;
using INPUT.ViewModels.Nodes;
using System;
using System.Collections.Generic;

namespace INPUT.ViewModels
{
    public class EditFrameTimeViewModel : ObservableRecipient
    {
        private DateTime? _FrameTime;
        private DateTime? _StartTime;

        public DateTime? StartTime
        {
            get => _StartTime;
            set => SetProperty(ref _StartTime, value);
        }

        public DateTime? FrameTime
        {
            get => _FrameTime;
            set
            {
                if (SetProperty(ref _FrameTime, value))
                {
                    // A null frame time clears StartTime instead of calling the converter.
                    DateTime? tempVal =
                        value.HasValue ? Converter.GetFileDateTimeFromFrame(FileNode, CurrentFrame, CurrentFile.Metadata, value.GetValueOrDefault()) : null;
                    StartTime = tempVal;
                }
            }
        }

        private BaseInputNode FileNode { get; }
        private Frame CurrentFrame { get; }
        private VideoFileInfo CurrentFile { get; }
        private IFileDateTimeFinder Converter { get; }

        public EditFrameTimeViewModel(BaseInputNode fileNode, Frame currentFrame, VideoFileInfo currentFile, IFileDateTimeFinder converter)
        {
            FileNode = fileNode;
            CurrentFrame = currentFrame;
            CurrentFile = currentFile;
            Converter = converter;
            // The initial value is written straight to the field, so no conversion runs and
            // StartTime stays null until FrameTime first changes.
            object? time = Converter.GetFrameTime(CurrentFrame, FileNode, CurrentFile);
            if (time is DateTime dateTime)
            {
                _FrameTime = dateTime;
            }
            else if (time is FrameTimestamp timestamp)
            {
                _FrameTime = timestamp.Timestamp;
            } else
            {
                _FrameTime = null;
            }
        }
    }
}
