/*
 * Codec choices for a group input, each with a display description. Multiple is -1, Auto is 0, the
 * named codecs use 1 to 5, and Transcoded is 8.
 */
using INPUT.Localization;
using INPUT.Properties;
using System.ComponentModel;

namespace INPUT.ViewModels.Nodes;

public enum GroupInputCodec
{
	[Description("Multiple")]
	[Localization(LocalizationKey.GroupInputCodec_Multiple_Text)]
	Multiple = -1,

	[Description("Auto")]
	Auto = 0,

	[Description("H.264")]
	H264 = 1,

	[Description("H.263")]
	H263 = 2,

	[Description("MPEG2")]
	Mpeg2 = 3,

	[Description("MJPEG")]
	Mjpeg = 4,

	[Description("M4V")]
	M4V = 5,

	Transcoded = 8
}
