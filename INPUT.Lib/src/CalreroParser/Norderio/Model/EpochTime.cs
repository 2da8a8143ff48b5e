using System.Runtime.InteropServices;
using ProtoBuf;
namespace INPUT.Lib.CalreroParser.Norderio.Model;

/// <summary>
/// Epoch time entry containing a timestamp in milliseconds.
/// Used for deserialization of epoch time from Norderio camera recordings.
/// </summary>
[ProtoContract]
[StructLayout(LayoutKind.Auto)]
public record EpochTime
{
	/// <summary>
	/// Gets the epoch timestamp in milliseconds.
	/// </summary>
	[ProtoMember(1, Name = "milliseconds")]
	public long Milliseconds { get; init; }
}
