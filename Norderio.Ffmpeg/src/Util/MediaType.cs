/*
 * Maps each media type directly onto its native AVMediaType value, so a cast in either direction
 * keeps the number unchanged.
 */
using Norderio.Ffmpeg.native.avutil;

namespace Norderio.Ffmpeg.Util;

public enum MediaType
{
	Unknown	= AVMediaType.AVMEDIA_TYPE_UNKNOWN,
	/// <summary>
	/// None is an alias with the same value as Unknown, not a separate member.
	/// </summary>
	None	= Unknown,
	Video	= AVMediaType.AVMEDIA_TYPE_VIDEO,
	Audio	= AVMediaType.AVMEDIA_TYPE_AUDIO,
	Data	= AVMediaType.AVMEDIA_TYPE_DATA,
	Subtitle= AVMediaType.AVMEDIA_TYPE_SUBTITLE,
	Attachment=AVMediaType.AVMEDIA_TYPE_ATTACHMENT,
	NB		= AVMediaType.AVMEDIA_TYPE_NB,
}
