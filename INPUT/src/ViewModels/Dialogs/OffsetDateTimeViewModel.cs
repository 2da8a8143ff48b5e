/*
 * Drives a dialog for adjusting the date data of the node, frame and file currently open in the
 * interrogate tab, in one of two ways: setting the node's file start date and time, or setting its
 * time offset. The constructor takes a non-null node that implements IHaveDateMetadata and
 * otherwise throws. It seeds the offset calculator with the node's current offset and builds an
 * edit view model for the frame time. Each submit command changes the node only when the new value
 * differs from the current one. On a change it records the original date and time if that is still
 * unset, sends a NodeSettingsUpdated message and then closes the dialog as affirmative.
 */
using System.CodeDom.Compiler;
using System.ComponentModel;

using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;

using INPUT.Converters;
using INPUT.Interfaces;
using INPUT.Lib.Models;
using INPUT.Lib.Models.Framing;
using INPUT.Messages;
using INPUT.ViewModels.Nodes;
using INPUT.ViewModels.Settings;
using INPUT.ViewModels.Tabs;
using INPUT.Views.Dialogs;

namespace INPUT.ViewModels.Dialogs;

[Description("OffsetDateTime")]
public sealed partial class OffsetDateTimeViewModel : ResultDialog<string>
{
    private BaseInputNode FileNode { get; init; }

    private Frame CurrentFrame { get; init; }

    private VideoFileInfo CurrentFile { get; init; }

    private IFileDateTimeFinder DateTimeFinder { get; init; }

    public EditFrameTimeViewModel EditFrameTimeViewModel { get; }

    public DateTimeOffsetCalculatorViewModel DateTimeOffsetCalculatorViewModel { get; }

    public OffsetDateTimeViewModel(
        InterrogateTabViewModel interrogateTabViewModel,
        DateTimeOffsetCalculatorViewModel calculator,
        IFileDateTimeFinder dateTimeFinder,
        IMessenger messenger,
        IDispatcher dispatcher
    )
        : base(messenger, dispatcher)
    {
        // The dialog works only on the tab's current node, so a missing node fails construction
        // instead of failing later in a command.
        BaseInputNode? fileNode = interrogateTabViewModel.CurrentFileNode;
        if (fileNode is null)
        {
            throw new ArgumentException(
                $"{nameof(OffsetDateTimeViewModel)} cannot display information for a null node.",
                nameof(interrogateTabViewModel)
            );
        }
        FileNode = fileNode;
        if (FileNode is not IHaveDateMetadata)
        {
            throw new ArgumentException(
                "This type of node does not contain the necessary metadata to adjust the date and offset.",
                nameof(interrogateTabViewModel)
            );
        }
        CurrentFrame = interrogateTabViewModel.CurrentFrame;
        CurrentFile = interrogateTabViewModel.CurrentFile;
        DateTimeFinder = dateTimeFinder;

        DateTimeOffsetCalculatorViewModel = calculator;
        // Starting the calculator at the node's current offset means that submitting without
        // editing leaves the node unchanged.
        calculator.OffsetTimeSpan = FileNode.OffsetTime;

        EditFrameTimeViewModel = new EditFrameTimeViewModel(
            FileNode,
            interrogateTabViewModel.CurrentFrame,
            interrogateTabViewModel.CurrentFile,
            dateTimeFinder
        );
        // Any property change re-evaluates the submit command, so the button enables as soon as
        // StartTime gets a value and disables when it is cleared.
        EditFrameTimeViewModel.PropertyChanged += (_, _) =>
        {
            SubmitFrameTimeCommand.NotifyCanExecuteChanged();
        };
    }

    /// <summary>
    /// The date and time shown for the current frame: a plain DateTime or a FrameTimestamp's
    /// timestamp; null for anything else.
    /// </summary>
    private DateTime? GetCurrentDisplayedDateTime() =>
        DateTimeFinder.GetFrameTime(CurrentFrame, FileNode, CurrentFile) switch
        {
            DateTime dateTime => dateTime,
            FrameTimestamp timestamp => timestamp.Timestamp,
            _ => null
        };

    private bool CanSubmitFrameTime() => EditFrameTimeViewModel.StartTime.HasValue;

    [RelayCommand(CanExecute = nameof(CanSubmitFrameTime))]
    private void SubmitFrameTime()
    {
        // The `is var` clause always matches; it only names the StartTime value so that the
        // equality check and the assignment use the same value.
        if (
            FileNode is IHaveDateMetadata fileNode
            && EditFrameTimeViewModel.StartTime is var startTime
            && fileNode.FileDateTime.Equals(startTime) is false
        )
        {
            List<ChangedProperty> changedProperties = [];
            ChangedProperty fileDateTimeProperty = new(
                nameof(IHaveDateMetadata.FileDateTime),
                fileNode.FileDateTime,
                startTime
            );
            changedProperties.Add(fileDateTimeProperty);

            // The original value is captured only once. For example, if FileDateTime is 10:00 and
            // StartTime is 11:00, OriginalDateTime becomes 10:00. A later change to 12:00 keeps
            // OriginalDateTime at 10:00.
            if (fileNode.OriginalDateTime is null)
            {
                fileNode.OriginalDateTime = fileNode.FileDateTime;
            }

            fileNode.FileDateTime = startTime;

            NodeSettingsUpdated nodeAdjusted = new(FileNode, changedProperties);
            Messenger.Send(nodeAdjusted);
        }
        // The dialog closes as affirmative even when nothing changed.
        OnAffirmative();
    }

    [RelayCommand]
    private void SubmitOffset()
    {
        if (FileNode.OffsetTime.Equals(DateTimeOffsetCalculatorViewModel.OffsetTimeSpan) is false)
        {
            List<ChangedProperty> changedProperties = [];
            if (FileNode is IHaveDateMetadata fileNode)
            {
                // If the original is still unset, it is taken from the time the current frame
                // shows now, before the new offset is applied.
                if (fileNode.OriginalDateTime is not DateTime)
                {
                    fileNode.OriginalDateTime = GetCurrentDisplayedDateTime();
                }
                ChangedProperty offsetTimespan = new(
                    nameof(BaseInputNode.OffsetTime),
                    FileNode.OffsetTime,
                    DateTimeOffsetCalculatorViewModel.OffsetTimeSpan
                );
                changedProperties.Add(offsetTimespan);
            }

            // The offset is assigned after the old value is stored in ChangedProperty, so the
            // message carries both the old and the new offset.
            FileNode.OffsetTime = DateTimeOffsetCalculatorViewModel.OffsetTimeSpan;

            NodeSettingsUpdated nodeAdjusted = new(FileNode, changedProperties);
            Messenger.Send(nodeAdjusted);
        }

        OnAffirmative();
    }
}
