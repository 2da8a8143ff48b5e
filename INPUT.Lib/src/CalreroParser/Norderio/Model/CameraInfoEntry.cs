using System.Collections.Generic;
using System.Runtime.InteropServices;
using ProtoBuf;
namespace INPUT.Lib.CalreroParser.Norderio.Model;

/// <summary>
/// Camera information entry containing device serial number, firmware version, and peripheral serial numbers.
/// Used for deserialization of camera information from Norderio camera recordings.
/// </summary>
[ProtoContract]
[StructLayout(LayoutKind.Auto)]
public record CameraInfoEntry
{
	/// <summary>
	/// Gets the camera device serial number.
	/// </summary>
	[ProtoMember(1, Name = "serial_num")]
	public string SerialNum { get; init; } = "";

	/// <summary>
	/// Gets the firmware version string.
	/// </summary>
	[ProtoMember(2, Name = "fw_version")]
	public string FwVersion { get; init; } = "";

	/// <summary>
	/// Gets the list of peripheral device serial numbers.
	/// </summary>
	[ProtoMember(3, Name = "peripheral_serial_nums")]
	public IReadOnlyList<string> PeripheralSerialNums { get; init; } = new List<string>();
}
