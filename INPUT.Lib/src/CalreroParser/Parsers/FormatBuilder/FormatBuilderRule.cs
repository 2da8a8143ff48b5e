/*
 * Holds the user-entered rule strings that describe one frame format and turns each one, on
 * demand, into a function object whose Expression is built over the shared static Stream and Frame
 * parameters. Each function is handed this rule object and is cached in a nullable backing field
 * on first read. The generated OnXxxChanged hook for its rule string clears that cache, so the
 * next read rebuilds it from the new text. Only members marked JsonProperty are serialized, which
 * covers the rule strings and FrameType but not the caches or expressions.
 */
using System.Linq.Expressions;
using CommunityToolkit.Mvvm.ComponentModel;
using Newtonsoft.Json;
using INPUT.Lib.CalreroParser.Parsers.FormatBuilder.Carving;
using INPUT.Lib.CalreroParser.Utilities;
using INPUT.Lib.Utilities;

namespace INPUT.Lib.CalreroParser.Parsers.FormatBuilder;

[JsonObject(MemberSerialization.OptIn, ItemNullValueHandling = NullValueHandling.Ignore)]
public partial class FormatBuilderRule : ObservableObject
{
    #region Expression Parameters
    /// <summary>
    /// Static, so every rule object and every function shares this one ParameterExpression
    /// instance. A lambda compiled from these expressions must declare these exact parameter
    /// objects; a new Parameter with the same name and type would not bind.
    /// </summary>
    public static ParameterExpression Stream { get; } = Expression.Parameter(typeof(Stream), "stream");
    /// <summary>
    /// The frame parameter that all of the instance Frame property expressions below are read from.
    /// </summary>
    public static ParameterExpression Frame { get; } = Expression.Parameter(typeof(CalreroParsedFrame), "frame");
    #endregion

    #region Frame Package Variable Expressions
    /// <summary>
    /// Built per instance over the shared Frame parameter. The member name is resolved when the
    /// rule object is constructed, so renaming it on CalreroParsedFrame throws here.
    /// </summary>
    public Expression BytePosition { get; } = Expression.Property(Frame, "BytePosition");
    /// <summary>
    /// Returns the very same expression object as BytePosition, so the two names always give
    /// identical results.
    /// </summary>
    public Expression FrameIndicator => BytePosition;

    /// <summary>
    /// Property access on the shared frame parameter, evaluated against whatever frame the compiled
    /// lambda is given.
    /// </summary>
    public Expression Index { get; } = Expression.Property(Frame, "Index");
    /// <summary>
    /// Another name for Index that returns the same expression object.
    /// </summary>
    public Expression FrameNumber => Index;

    /// <summary>
    /// Built the same way as Index, from the IFrameIndex member of the frame.
    /// </summary>
    public Expression IFrameIndex { get; } = Expression.Property(Frame, "IFrameIndex");
    #endregion

    #region Rules
    /// <summary>
    /// The toolkit generates a public FrameIndicatorRule property from this field. Its setter calls
    /// OnFrameIndicatorRuleChanged, which drops the cached bytes.
    /// </summary>
    [ObservableProperty]
    [JsonProperty]
    private string? _FrameIndicatorRule;

    byte[]? _FrameIndicatorBytes;
    /// <summary>
    /// Converted from the rule string on first read and then reused until the rule changes. Code
    /// that reads this property and keeps the array will not see a later edit.
    /// </summary>
    public byte[] FrameIndicatorBytes => _FrameIndicatorBytes ??= FrameIndicatorRule.StringToByteArray();

    [ObservableProperty]
    [JsonProperty]
    private string? _FrameIfThenRule;

    FrameIfThenFunction? _FrameIfThen;
    /// <summary>
    /// The rule text is passed as it stands, including null when no rule is set.
    /// </summary>
    public FrameIfThenFunction FrameIfThenFunction => _FrameIfThen ??= new(this, FrameIfThenRule);
    public Expression FrameIfThen => FrameIfThenFunction.Expression;

    [ObservableProperty]
    [JsonProperty]
    private string? _VideoStartRule;

    CarvingFunction<long?>? _StartOfVideo;
    /// <summary>
    /// When VideoStartRule is null, the text "[FrameIndicator]" is used. The default is not written
    /// back into VideoStartRule, so the serialized value stays null.
    /// </summary>
    public CarvingFunction<long?> StartOfVideoFunction => _StartOfVideo ??= new(this, nameof(StartOfVideo), VideoStartRule ?? "[FrameIndicator]");
    public Expression StartOfVideo => StartOfVideoFunction.Expression;

    [ObservableProperty]
    [JsonProperty]
    private string? _VideoEndRule;

    CarvingFunction<long?>? _EndOfVideo;
    /// <summary>
    /// No default text is supplied, so a null VideoEndRule is passed straight to the function.
    /// </summary>
    public CarvingFunction<long?> EndOfVideoFunction => _EndOfVideo ??= new(this, nameof(EndOfVideo), VideoEndRule);
    public Expression EndOfVideo => EndOfVideoFunction.Expression;

    [ObservableProperty]
    [JsonProperty]
    private string? _FrameLengthRule;

    private CarvingFunction<uint?>? _FrameLength;
    /// <summary>
    /// The type argument uint? sets the result type the carving function produces, unlike the long?
    /// used for the video start and end.
    /// </summary>
    public CarvingFunction<uint?> FrameLengthFunction => _FrameLength ??= new(this, nameof(FrameLength), FrameLengthRule);
    public Expression FrameLength => FrameLengthFunction.Expression;

    [ObservableProperty]
    [JsonProperty]
    private string? _FrameRateRule;

    private FrameRateFunction? _FrameRate;
    public FrameRateFunction FrameRateFunction => _FrameRate ??= new(this, FrameRateRule);
    public Expression FrameRate => FrameRateFunction.Expression;

    [ObservableProperty]
    [JsonProperty]
    private string? _NextFrameSearchStart;

    CarvingFunction<long?>? _NextFrameSearchFunction;
    /// <summary>
    /// When NextFrameSearchStart is null, the text "[EndOfVideo]" is used. The name passed is
    /// nameof(NextFrameSearchStart), where the video and frame-length functions pass the name of
    /// their Expression property.
    /// </summary>
    public CarvingFunction<long?> NextFrameSearchFunction => _NextFrameSearchFunction ??= new(this, nameof(NextFrameSearchStart), NextFrameSearchStart ?? "[EndOfVideo]");
    public Expression NextFrameSearch => NextFrameSearchFunction.Expression;
    
    [ObservableProperty]
    [JsonProperty]
    private string? _DateTimeRule;
    
    DateTimeFunction? _DateTime;
    public DateTimeFunction DateTimeFunction => _DateTime ??= new(this, DateTimeRule);
    public Expression DateTime => DateTimeFunction.Expression;

    [ObservableProperty]
    [JsonProperty]
    private string? _ChannelNameRule;

    ChannelNameFunction? _ChannelName;
    public ChannelNameFunction ChannelNameFunction => _ChannelName ??= new(this, ChannelNameRule);
    public Expression ChannelName => ChannelNameFunction.Expression;

    [ObservableProperty]
    [JsonProperty]
    private string? _ChannelNumberRule;

    ChannelNumberFunction? _ChannelNumber;
    public ChannelNumberFunction ChannelNumberFunction => _ChannelNumber ??= new(this, ChannelNumberRule);
    public Expression ChannelNumber => ChannelNumberFunction.Expression;
    #endregion

    [ObservableProperty]
    [JsonProperty]
    private string? _InsertBytesRule;

    AsBytesFunction? _InsertBytes;
    /// <summary>
    /// Built with an empty name, the same way as the Variable A to N functions.
    /// </summary>
    public AsBytesFunction InsertBytesFunction => _InsertBytes ??= new(this, "", InsertBytesRule);
    public Expression InsertBytes => InsertBytesFunction.Expression;

    #region Variables
    #region Variable A
    [ObservableProperty]
    [JsonProperty]
    private string? _VariableARule;

    CarvingFunction<object>? _VariableA;
    /// <summary>
    /// Variables A to N repeat this pattern: an object-typed carving function with an empty name
    /// over its own rule string. Each is cached separately and reset only by its own change hook.
    /// </summary>
    public CarvingFunction<object> VariableAFunction => _VariableA ??= new(this, string.Empty, VariableARule);
    public Expression VariableA => VariableAFunction.Expression;
    #endregion

    #region Variable B
    [ObservableProperty]
    [JsonProperty]
    private string? _VariableBRule;

    CarvingFunction<object>? _VariableB;
    public CarvingFunction<object> VariableBFunction => _VariableB ??= new(this, string.Empty, VariableBRule);
    public Expression VariableB => VariableBFunction.Expression;
    #endregion

    #region Variable C
    [ObservableProperty]
    [JsonProperty]
    private string? _VariableCRule;

    CarvingFunction<object>? _VariableC;
    public CarvingFunction<object> VariableCFunction => _VariableC ??= new(this, string.Empty, VariableCRule);
    public Expression VariableC => VariableCFunction.Expression;
    #endregion

    #region Variable D
    [ObservableProperty]
    [JsonProperty]
    private string? _VariableDRule;

    CarvingFunction<object>? _VariableD;
    public CarvingFunction<object> VariableDFunction => _VariableD ??= new(this, string.Empty, VariableDRule);
    public Expression VariableD => VariableDFunction.Expression;
    #endregion

    #region Variable E
    [ObservableProperty]
    [JsonProperty]
    private string? _VariableERule;

    CarvingFunction<object>? _VariableE;
    public CarvingFunction<object> VariableEFunction => _VariableE ??= new(this, string.Empty, VariableERule);
    public Expression VariableE => VariableEFunction.Expression;
    #endregion

    #region Variable F
    [ObservableProperty]
    [JsonProperty]
    private string? _VariableFRule;

    CarvingFunction<object>? _VariableF;
    public CarvingFunction<object> VariableFFunction => _VariableF ??= new(this, string.Empty, VariableFRule);
    public Expression VariableF => VariableFFunction.Expression;
    #endregion

    #region Variable G
    [ObservableProperty]
    [JsonProperty]
    private string? _VariableGRule;

    CarvingFunction<object>? _VariableG;
    public CarvingFunction<object> VariableGFunction => _VariableG ??= new(this, string.Empty, VariableGRule);
    public Expression VariableG => VariableGFunction.Expression;
    #endregion

    #region Variable H
    [ObservableProperty]
    [JsonProperty]
    private string? _VariableHRule;

    CarvingFunction<object>? _VariableH;
    public CarvingFunction<object> VariableHFunction => _VariableH ??= new(this, string.Empty, VariableHRule);
    public Expression VariableH => VariableHFunction.Expression;
    #endregion

    #region Variable I
    [ObservableProperty]
    [JsonProperty]
    private string? _VariableIRule;

    CarvingFunction<object>? _VariableI;
    public CarvingFunction<object> VariableIFunction => _VariableI ??= new(this, string.Empty, VariableIRule);
    public Expression VariableI => VariableIFunction.Expression;
    #endregion

    #region Variable J
    [ObservableProperty]
    [JsonProperty]
    private string? _VariableJRule;

    CarvingFunction<object>? _VariableJ;
    public CarvingFunction<object> VariableJFunction => _VariableJ ??= new(this, string.Empty, VariableJRule);
    public Expression VariableJ => VariableJFunction.Expression;
    #endregion

    #region Variable K
    [ObservableProperty]
    [JsonProperty]
    private string? _VariableKRule;

    CarvingFunction<object>? _VariableK;
    public CarvingFunction<object> VariableKFunction => _VariableK ??= new(this, string.Empty, VariableKRule);
    public Expression VariableK => VariableKFunction.Expression;
    #endregion

    #region Variable L
    [ObservableProperty]
    [JsonProperty]
    private string? _VariableLRule;

    CarvingFunction<object>? _VariableL;
    public CarvingFunction<object> VariableLFunction => _VariableL ??= new(this, string.Empty, VariableLRule);
    public Expression VariableL => VariableLFunction.Expression;
    #endregion

    #region Variable M
    [ObservableProperty]
    [JsonProperty]
    private string? _VariableMRule;

    CarvingFunction<object>? _VariableM;
    public CarvingFunction<object> VariableMFunction => _VariableM ??= new(this, string.Empty, VariableMRule);
    public Expression VariableM => VariableMFunction.Expression;
    #endregion

    #region Variable N
    [ObservableProperty]
    [JsonProperty]
    private string?  _VariableNRule;

    CarvingFunction<object>? _VariableN;
    public CarvingFunction<object> VariableNFunction => _VariableN ??= new(this, string.Empty, VariableNRule);
    public Expression VariableN => VariableNFunction.Expression;
    #endregion
    #endregion
    #region Values

    /// <summary>
    /// Serialized alongside FrameTypeRule. It is set directly or by the FrameTypeRule hook, and
    /// setting it directly does not update FrameTypeRule.
    /// </summary>
    [ObservableProperty]
    [JsonProperty]
    private CalreroParsedFrame.FrameTypes? _FrameType;

    /// <summary>
    /// When Json.NET deserializes this object it sets the backing field itself, so
    /// OnFrameTypeRuleChanged does not run and FrameType keeps whatever value the JSON holds.
    /// </summary>
    [ObservableProperty]
    [JsonProperty]
    private string? _FrameTypeRule;


    /// <summary>
    /// Each change hook only nulls its cache, and the matching property rebuilds it lazily. Objects
    /// that callers obtained earlier stay built from the old rule text.
    /// </summary>
    partial void OnFrameIndicatorRuleChanged(string? value)
    {
        _FrameIndicatorBytes = null;
    }

    partial void OnFrameIfThenRuleChanged(string? value)
    {
        _FrameIfThen = null;
    }

    /// <summary>
    /// Clearing the cache also brings the "[FrameIndicator]" default back if the rule was set to
    /// null.
    /// </summary>
    partial void OnVideoStartRuleChanged(string? value)
    {
        _StartOfVideo = null;
    }

    partial void OnVideoEndRuleChanged(string? value)
    {
        _EndOfVideo = null;
    }
    partial void OnFrameLengthRuleChanged(string? value)
    {
        _FrameLength = null;
    }

    partial void OnFrameRateRuleChanged(string? value)
    {
        _FrameRate = null;
    }

    /// <summary>
    /// Resetting here lets the "[EndOfVideo]" default apply again when the rule is cleared.
    /// </summary>
    partial void OnNextFrameSearchStartChanged(string? value)
    {
        _NextFrameSearchFunction = null;
    }
    

    partial void OnDateTimeRuleChanged(string? value)
    {
        _DateTime = null;
    }

    partial void OnChannelNameRuleChanged(string? value)
    {
        _ChannelName = null;
    }

    partial void OnChannelNumberRuleChanged(string? value)
    {
        _ChannelNumber = null;
    }

    partial void OnInsertBytesRuleChanged(string? value)
    {
        _InsertBytes = null;
    }

    #region Variables
    /// <summary>
    /// The same reset applies to each variable from A to N, and each hook touches only its own
    /// variable.
    /// </summary>
    partial void OnVariableARuleChanged(string? value)
    {
        _VariableA = null;
    }

    partial void OnVariableBRuleChanged(string? value)
    {
        _VariableB = null;
    }

    partial void OnVariableCRuleChanged(string? value)
    {
        _VariableC = null;
    }

    partial void OnVariableDRuleChanged(string? value)
    {
        _VariableD = null;
    }

    partial void OnVariableERuleChanged(string? value)
    {
        _VariableE = null;
    }

    partial void OnVariableFRuleChanged(string? value)
    {
        _VariableF = null;
    }

    partial void OnVariableGRuleChanged(string? value)
    {
        _VariableG = null;
    }

    partial void OnVariableHRuleChanged(string? value)
    {
        _VariableH = null;
    }

    partial void OnVariableIRuleChanged(string? value)
    {
        _VariableI = null;
    }

    partial void OnVariableJRuleChanged(string? value)
    {
        _VariableJ = null;
    }

    partial void OnVariableKRuleChanged(string? value)
    {
        _VariableK = null;
    }

    partial void OnVariableLRuleChanged(string? value)
    {
        _VariableL = null;
    }

    partial void OnVariableMRuleChanged(string? value)
    {
        _VariableM = null;
    }

    partial void OnVariableNRuleChanged(string? value)
    {
        _VariableN = null;
    }
    #endregion

    /// <summary>
    /// This is the only place where the frame type rule drives FrameType.
    /// </summary>
    partial void OnFrameTypeRuleChanged(string? value)
    {
        // The conversion runs on every assignment, including null, and its result overwrites any
        // FrameType that was set directly.
        FrameType = value.ToFrameType();
    }
    #endregion
}
