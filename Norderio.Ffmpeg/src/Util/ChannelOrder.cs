namespace Norderio.Ffmpeg.Util;

/// <summary>
/// Only Native order has a bitmask; Custom carries an explicit channel map and Unspecified gives
/// only a count.
/// </summary>
[NativeTypeName("unsigned int")]
public enum ChannelOrder : uint
{
	/// <summary>
	/// Only the channel count is specified, without any further information about the channel order
	/// </summary>
	Unspecified,
	/// <summary>
	/// The native channel order, i.e. the channels are in the same order in which they are defined in the AVChannel enum
	/// </summary>
	Native,
	/// <summary>
	/// The channel order does not correspond to any other predefined order and is stored as an explicit map.
	/// </summary>
	Custom,
	/// <summary>
	/// The audio is represented as the decomposition of the sound field into spherical harmonics.
	/// </summary>
	Ambisonic,

	/// <summary>
	/// number of available channel orders - not part of ABI/API
	/// </summary>
	NB,
}
