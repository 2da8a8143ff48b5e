using System;
using System.Runtime.InteropServices;
using ProtoBuf;
namespace INPUT.Lib.CalreroParser.Norderio.Model;

/// <summary>
/// Represents a beacon timing entry containing timestamp information and beacon metadata.
/// Used for deserialization of beacon data from Norderio camera recordings.
/// </summary>
[ProtoContract]
[StructLayout(LayoutKind.Auto)]
public record BeaconEntry
{
	/// <summary>
	/// Gets the system epoch timestamp in milliseconds.
	/// </summary>
	[ProtoMember(1, Name = "system_epoch_timestamp_ms")]
	public long SystemEpochTimestampMs { get; init; }

	/// <summary>
	/// Gets the presentation timestamp in milliseconds.
	/// </summary>
	[ProtoMember(2, Name = "pts_milliseconds")]
	public long PtsMilliseconds { get; init; }

	/// <summary>
	/// Gets the unique beacon identifier.
	/// </summary>
	[ProtoMember(3, Name = "beacon_id")]
	public long BeaconId { get; init; }

	/// <summary>
	/// Gets the sequence number of the beacon message.
	/// </summary>
	[ProtoMember(4, Name = "seq_num")]
	public int SeqNum { get; init; }

	/// <summary>
	/// Gets the transmission signal strength.
	/// </summary>
	[ProtoMember(5, Name = "tx_strength")]
	public int TxStrength { get; init; }

	/// <summary>
	/// Gets the reception signal strength.
	/// </summary>
	[ProtoMember(6, Name = "rx_strength")]
	public int RxStrength { get; init; }

	/// <summary>
	/// Gets the device serial number.
	/// </summary>
	[ProtoMember(7, Name = "serial")]
	public ReadOnlyMemory<byte> Serial { get; init; }

	/// <summary>
	/// Gets the sender state (DVR state).
	/// </summary>
	[ProtoMember(8, Name = "sender_state")]
	public DvrState SenderState { get; init; }

	/// <summary>
	/// Gets a value indicating whether this beacon was received from another device.
	/// </summary>
	[ProtoMember(9, Name = "is_received_beacon")]
	public bool IsReceivedBeacon { get; init; }
}
