/*
 * Gives field-order values for video; member names copy the native constant names unchanged.
 */
namespace Norderio.Ffmpeg.Codec;

[NativeTypeName("unsigned int")]
public enum FieldOrder : uint
{
	AV_FIELD_UNKNOWN = 0,
	AV_FIELD_PROGRESSIVE = 1,
	AV_FIELD_TT = 2,
	AV_FIELD_BB = 3,
	AV_FIELD_TB = 4,
	AV_FIELD_BT = 5,
}
