/*
 * Dialog model for jumping to a point in a file by frame number, byte position, date-time or time
 * span. Each kind of target has its own validated text field, and MessageType decides which field
 * counts. Changing MessageType revalidates every field and refreshes the affirmative command's
 * enabled state. An existing SnapToMessage can prefill the matching field, and confirming sends
 * the selected raw text through the messenger on the channel given at construction.
 */
using System.ComponentModel.DataAnnotations;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.ComponentModel.Validation;
using INPUT.Interfaces;
using INPUT.Messages;
using INPUT.Properties;
using System;
using System.Linq;

namespace INPUT.ViewModels.Dialogs;

public partial class GoToViewModel : DialogViewModel
{
    private readonly Guid _MessengerId;

    /// <summary>
    /// CanExecuteAffirmative checks only the selected field's errors, so a change of type must
    /// revalidate and re-query the command, or the button could keep the old field's state.
    /// </summary>
    public SnapToMessageType MessageType { get => _MessageType;
        set {
            if (SetProperty(ref _MessageType, value))
            {
                ValidateAllProperties();
                AffirmativeCommand.NotifyCanExecuteChanged();
            }
        }
    }

    /// <summary>
    /// Frame is the default, so a dialog opened without an existing message starts on the
    /// frame-number field.
    /// </summary>
    private SnapToMessageType _MessageType = SnapToMessageType.Frame;

    [ObservableProperty]
    [NotifyDataErrorInfo]
    [NotifyCanExecuteChangedFor(nameof(AffirmativeCommand))]
    [IntegerValidation]
    [Display(ResourceType = typeof(Resources), Name = "InterrogateTab_GoToWindow_FrameNumber_Text")]
    private string _FrameNumber = string.Empty;

    [ObservableProperty]
    [NotifyDataErrorInfo]
    [NotifyCanExecuteChangedFor(nameof(AffirmativeCommand))]
    [DateTimeValidation]
    private string _DateTime = string.Empty;

    [ObservableProperty]
    [NotifyDataErrorInfo]
    [NotifyCanExecuteChangedFor(nameof(AffirmativeCommand))]
    [TimeSpanValidation]
    private string _TimeSpan = string.Empty;

    [ObservableProperty]
    [NotifyDataErrorInfo]
    [NotifyCanExecuteChangedFor(nameof(AffirmativeCommand))]
    [IntegerValidation]
    [Display(ResourceType = typeof(Resources), Name = "InterrogateTab_GoToWindow_POS_Text")]
    private string _POS = string.Empty;

    public DateTime? FileDateTime { get; }

    public GoToViewModel(IMessenger messenger, IDispatcher dispatcher,
                         SnapToMessage? fromExisting, DateTime? fileDateTime, Guid messengerId) 
                         : base(messenger, dispatcher)
    {
        _MessengerId = messengerId;

        InitializeDialog(fromExisting);

        FileDateTime = fileDateTime;
    }

    /// <summary>
    /// With a null message, all fields stay empty and the type stays Frame. Otherwise the type is
    /// set first, which validates the still-empty fields, and then only the field matching that
    /// type receives the stored value.
    /// </summary>
    private void InitializeDialog(SnapToMessage? fromExisting)
    {
        if (fromExisting is null)
        {
            return;
        }

        MessageType = fromExisting.MessageType;

        switch (fromExisting.MessageType)
        {
            case SnapToMessageType.BytePosition:
                POS = fromExisting.Value;
                break;
            case SnapToMessageType.DateTime:
                DateTime = fromExisting.Value;
                break;
            case SnapToMessageType.TimeSpan:
                TimeSpan = fromExisting.Value;
                break;
            case SnapToMessageType.Frame:
                FrameNumber = fromExisting.Value;
                break;
        }
    }

    /// <summary>
    /// The selected text is parsed again here as a guard, but the original string is what gets
    /// sent. If parsing fails, or the type has no case, nothing is sent and the base affirmative
    /// step is skipped.
    /// </summary>
    protected override void OnAffirmative()
    {
        SnapToMessage? msg;

        switch (MessageType)
        {
            // Byte positions are parsed as long and frame numbers as int, so "3000000000" passes
            // as a position but not as a frame.
            case SnapToMessageType.BytePosition when long.TryParse(POS, out _):
                msg = new SnapToMessage(POS, SnapToMessageType.BytePosition);
                break;
            case SnapToMessageType.DateTime when System.DateTime.TryParse(DateTime, out _):
                msg = new SnapToMessage(DateTime, SnapToMessageType.DateTime);
                break;
            case SnapToMessageType.TimeSpan when System.TimeSpan.TryParse(TimeSpan, out _):
                msg = new SnapToMessage(TimeSpan, SnapToMessageType.TimeSpan);
                break;
            case SnapToMessageType.Frame when int.TryParse(FrameNumber, out _):
                msg = new SnapToMessage(FrameNumber, SnapToMessageType.Frame);
                break;
            default:
                msg = null;
                break;
        }

        if (msg is not null)
        {
            Messenger.Send(msg, _MessengerId);
            base.OnAffirmative();
        }
    }

    /// <summary>
    /// An unmatched type yields a default tuple with a null name, which fails the pattern below, so
    /// the command is then enabled.
    /// </summary>
    protected override bool CanExecuteAffirmative()
    {
        var validationPair = MessageType switch
        {
            SnapToMessageType.BytePosition => (nameof(POS), POS),
            SnapToMessageType.DateTime => (nameof(DateTime), DateTime),
            SnapToMessageType.TimeSpan => (nameof(TimeSpan), TimeSpan),
            SnapToMessageType.Frame => (nameof(FrameNumber), FrameNumber),
            _ => default((string, string))
        };

        // For example, with Frame selected, a FrameNumber of "  " gives false, while "12" with no
        // recorded errors gives true.
        return validationPair is { Item1: string name, Item2: var value }
            ? !(string.IsNullOrWhiteSpace(value) || GetErrors(name).Any())
            : true;
    }
}
