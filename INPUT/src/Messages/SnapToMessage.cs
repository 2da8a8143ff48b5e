using INPUT.Lib;
using INPUT.Lib.Indexing;

namespace INPUT.Messages;

/// <summary>
/// Represents a "snap to" command request. <see langword="snap to"/> is a feature which allows the user
/// to enter a timecode which will be converted to a <see cref="PartialTimecode"/> value, which will
/// then be "snapped" to given it's <see cref="SnapToMessage.StepDirection"/> value.<br/>
/// If that is <see cref="FrameStep.None"/>, then the precise value (i.e. no conversion) will be used.
/// </summary>
public record SnapToMessage(
	string Value,
	SnapToMessageType MessageType,
	bool IsInterval = false,
	int? StreamIndex = null,
	bool IgnoreFlags = false)
{
	/// <summary>
	/// The prefix PlaybackViewModelBase.Interval puts before a remembered interval target (a hidden string).
	/// </summary>
	public static string DefaultDatetimeMessage => Localization.LocalizationExtension.Local("2E271DFB-A908-48C5-9C91-D0962D904861");

	/// <summary>
	/// Gets the <see cref="FrameStep"/> corresponding to this request.
	/// </summary>
	public FrameStep StepDirection
	{
		get
		{
			// Only an interval request gets a direction, and its sign decides it: "-2" steps back,
			// "3" steps forward. A zero, an unparsable value or a non-interval request falls
			// through to None.
			if(!string.IsNullOrEmpty(Value) && IsInterval && double.TryParse(Value, out var parsed))
			{
				if(parsed > 0)
				{
					return FrameStep.Forward;
				}
				else if(parsed < 0)
				{
					return FrameStep.Backward;
				}
			}

			// None tells the receiver to use the entered value exactly as given.
			return FrameStep.None;
		}
	}
}
