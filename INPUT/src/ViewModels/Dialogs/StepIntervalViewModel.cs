/*
 * Edits a step interval for a snap-to request and sends the result as a SnapToMessage. The
 * constructor reads an optional existing message, moving a leading minus sign into the Forward
 * flag and placing the unsigned value in the one text field that matches its type. Only the field
 * selected by MessageType is checked before confirming and then sent. On confirm the minus sign is
 * added back for a backward step, and the message goes out on the messenger under the Guid given
 * at construction.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.ComponentModel.Validation;
using INPUT.Interfaces;
using INPUT.Messages;

namespace INPUT.ViewModels.Dialogs;

public partial class StepIntervalViewModel : DialogViewModel
{
    /// <summary>
    /// True means a forward step; false puts a minus sign before the value when it is sent.
    /// </summary>
    private bool _Forward = true;
    public bool Forward
    {
        get => this._Forward;
        set => SetProperty( ref _Forward, value );
    }

    /// <summary>
    /// Token used on send, so only recipients registered under this Guid receive the result.
    /// </summary>
    private readonly Guid _MessengerId;
    public StepIntervalViewModel(
        IMessenger messenger,
        IDispatcher dispatcher,
        SnapToMessage? fromExisting,
        Guid messengerId )
        : base( messenger, dispatcher )
    {
        _MessengerId = messengerId;
        InitializeDialog( fromExisting );
    }
    /// <summary>
    /// With no existing message, every field stays empty and MessageType keeps its Frame default.
    /// </summary>
    private void InitializeDialog( SnapToMessage? fromExisting )
    {
        if( fromExisting == null )
            return;

        var value = fromExisting.Value;
        var isReverse = value.StartsWith( "-", StringComparison.Ordinal );
        if( isReverse )
        {
            // Every hyphen is removed, not only the leading one, so "-30" becomes "30" with
            // Forward set to false.
            value = value.Replace( "-", string.Empty, StringComparison.Ordinal );
            Forward = false;
        }
        else
        {
            Forward = true;
        }

        // Set before the value is stored; the setter revalidates and refreshes the confirm command
        // for the new type.
        MessageType = fromExisting.MessageType;

        switch( MessageType )
        {
            // Unknown fills no field; CanExecuteAffirmative then allows confirming, but
            // OnAffirmative builds no message for it.
            case SnapToMessageType.Unknown:
            return;
            case SnapToMessageType.BytePosition:
            POS = value;
            return;
            case SnapToMessageType.FrameType:
            NumberOfKeyFrames = value;
            return;
            case SnapToMessageType.DateTime:
            // Both types share the seconds field; OnAffirmative always sends them back as
            // TimeSpan.
            case SnapToMessageType.TimeSpan:
            DateTimeInputInSeconds = value;
            return;
            case SnapToMessageType.Frame:
            FrameNumber = value;
            return;
            default:
            return;
        }
    }

    /// <summary>
    /// Changing the type revalidates all four fields, because only the selected one gates the
    /// confirm command.
    /// </summary>
    private SnapToMessageType _MessageType = SnapToMessageType.Frame;
    public SnapToMessageType MessageType
    {
        get => this._MessageType;
        set
        {
            if( SetProperty( ref _MessageType, value ) )
            {
                ValidateAllProperties();
                AffirmativeCommand.NotifyCanExecuteChanged();
            }
        }
    }

    /// <summary>
    /// Each of the four text fields reruns the confirm command's check whenever it changes, and its
    /// errors come from IntegerValidation.
    /// </summary>
    [ObservableProperty]
    [NotifyDataErrorInfo]
    [NotifyCanExecuteChangedFor( nameof( AffirmativeCommand ) )]
    [Display( ResourceType=typeof(Properties.Resources), Name=nameof(Properties.Resources.InterrogateTab_StepIntervalWindow_Frames_Text) )]
    [IntegerValidation]
    private string _FrameNumber = string.Empty;

    [ObservableProperty]
    [NotifyDataErrorInfo]
    [NotifyCanExecuteChangedFor( nameof( AffirmativeCommand ) )]
    [Display( ResourceType=typeof(Properties.Resources), Name=nameof(Properties.Resources.InterrogateTab_StepIntervalWindow_Time_Text) )]
    [IntegerValidation]
    private string _DateTimeInputInSeconds = string.Empty;

    [ObservableProperty]
    [NotifyDataErrorInfo]
    [NotifyCanExecuteChangedFor( nameof( AffirmativeCommand ) )]
    [Display( ResourceType=typeof(Properties.Resources), Name=nameof(Properties.Resources.InterrogateTab_StepIntervalWindow_Bytes_Text) )]
    [IntegerValidation]
    private string _POS = string.Empty;

    [ObservableProperty]
    [NotifyDataErrorInfo]
    [NotifyCanExecuteChangedFor( nameof( AffirmativeCommand ) )]
    [Display( ResourceType=typeof(Properties.Resources), Name=nameof( Properties.Resources.InterrogateTab_StepIntervalWindow_IFrames_Text ) )]
    [IntegerValidation]
    private string _NumberOfKeyFrames = string.Empty;

    protected override void OnAffirmative()
    {
        // An unsigned value such as "12" with Forward false is sent as "-12"; IgnoreFlags is true
        // on every message built here.
        var msg = MessageType switch
        {
            SnapToMessageType.Frame => new SnapToMessage( Forward ? FrameNumber : $"-{FrameNumber}", 
                                                          SnapToMessageType.Frame,
                                                          IgnoreFlags:true ),
            SnapToMessageType.TimeSpan
            or SnapToMessageType.DateTime
            => new SnapToMessage( Forward ? DateTimeInputInSeconds : $"-{DateTimeInputInSeconds}",
                                  SnapToMessageType.TimeSpan,
                                  IgnoreFlags:true ),
            SnapToMessageType.BytePosition => new SnapToMessage( Forward ? POS : $"-{POS}", 
                                                          SnapToMessageType.BytePosition,
                                                          IgnoreFlags:true ),
            SnapToMessageType.FrameType => new SnapToMessage( Forward ? NumberOfKeyFrames : $"-{NumberOfKeyFrames}", 
                                                          SnapToMessageType.FrameType,
                                                          IgnoreFlags:true ),
            _ => null,
        };

        // Base handling runs only when a message was built and sent.
        if( msg != null )
        {
            Messenger.Send( msg, _MessengerId );
            base.OnAffirmative();
        }
    }

    /// <summary>
    /// Checks only the field for the current type, so invalid text left in other fields does not
    /// block confirming.
    /// </summary>
    protected override bool CanExecuteAffirmative()
    {
        //We support negative numbers.
        var propertyToValidate = (MessageType switch
        {
            SnapToMessageType.Frame => (nameof( FrameNumber ), FrameNumber),
            SnapToMessageType.TimeSpan
            or SnapToMessageType.DateTime
            => (nameof( DateTimeInputInSeconds ), DateTimeInputInSeconds),
            SnapToMessageType.BytePosition => (nameof( POS ), POS),
            SnapToMessageType.FrameType => (nameof( NumberOfKeyFrames ), NumberOfKeyFrames),
            _ => default((string?, string))
        } );

        (var name, var value) = propertyToValidate;
        //Validate it here and make sure it's valid
        if( ( name != null ) && ( string.IsNullOrWhiteSpace( value ) || GetErrors( name ).Any() ) )
        {
            // Blocks confirming when the selected field is blank or whitespace, or has validation
            // errors; for example, an empty FrameNumber under Frame.
            return false;
        }
        // Also reached for types with no field, where the name is null.
        return true;
    }
}
