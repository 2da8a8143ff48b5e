/*
 * Alignment flags: bits 0–2 set the vertical place and bits 3–5 the horizontal place.
 */
namespace Norderio.Ffmpeg.Filters;

[Flags]
public enum SubtitleAlignment
{
	None = 0x0,
	Bottom = 1 << 0,
	Middle = 1 << 1,
	Top = 1 << 2,
	Left = 1 << 3,
	Center = 1 << 4,
	Right = 1 << 5,

	/// <summary>
	/// Each combination ORs one vertical bit with one horizontal bit. For example, TopLeft = 4 | 8
	/// = 12.
	/// </summary>
	TopLeft = Top | Left,
	TopCenter = Top | Center,
	TopRight = Top | Right,

	MiddleLeft = Middle | Left,
	MiddleCenter = Middle | Center,
	MiddleRight = Middle | Right,

	BottomLeft = Bottom | Left,
	BottomCenter = Bottom | Center,
	BottomRight = Bottom | Right,
}
