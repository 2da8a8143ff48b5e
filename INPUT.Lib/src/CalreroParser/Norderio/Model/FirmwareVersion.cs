using System.Runtime.InteropServices;
using ProtoBuf;
namespace INPUT.Lib.CalreroParser.Norderio.Model;

/// <summary>
/// Norderio camera firmware version for the device.
/// Contains major, minor, and build version identifiers.
/// </summary>
[ProtoContract]
[StructLayout(LayoutKind.Auto)]
public record FirmwareVersion
{
	/// <summary>
	/// Firmware major version number.
	/// </summary>
	[ProtoMember(1, Name = "major")]
	public uint Major { get; init; }

	/// <summary>
	/// Firmware minor version number.
	/// </summary>
	[ProtoMember(2, Name = "minor")]
	public uint Minor { get; init; }

	/// <summary>
	/// Firmware build version number.
	/// </summary>
	[ProtoMember(3, Name = "build")]
	public uint Build { get; init; }
}
