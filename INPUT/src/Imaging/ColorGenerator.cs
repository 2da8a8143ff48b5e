/*
 * Supplies an endless-looking but finite colour sequence: the fixed Predefined palette first, then
 * random RGB colours. Callers take as many as they need; the sequence ends after the palette plus
 * Limit random colours.
 */
using System.Windows.Media;

namespace INPUT.Imaging;

public static class ColorGenerator {
	const int Limit = 10000;

	public static IEnumerable<Color> Random() {
		foreach (var color in Predefined) yield return color;
		// After the 18 palette entries, up to 10000 random colours follow, for 10018 in all;
		// random ones may repeat earlier colours.
		for (int i=0; i<Limit; i++) yield return FromRgb();
	}

	private static Color FromRgb() {
		// Three bytes give the red, green and blue channels; stackalloc avoids a heap allocation
		// per colour.
		Span<byte> bytes = stackalloc byte[3];
		System.Random.Shared.NextBytes(bytes);
		return Color.FromRgb(bytes[0], bytes[1], bytes[2]);
	}

	public static IReadOnlyList<Color> Predefined { get; } = [
		Color.FromRgb(0xE6, 0x19, 0x4B), // Red
		Color.FromRgb(0x3C, 0xB4, 0x4B), // Green
		Color.FromRgb(0xFF, 0xE1, 0x19), // Yellow
		Color.FromRgb(0x00, 0x82, 0xC8), // Blue
		Color.FromRgb(0xF5, 0x82, 0x30), // Orange
		Color.FromRgb(0x91, 0x1E, 0xB4), // Purple
		Color.FromRgb(0x46, 0xF0, 0xF0), // Cyan
		Color.FromRgb(0xF0, 0x32, 0xE6), // Magenta
		Color.FromRgb(0xD2, 0xF5, 0x3C), // Lime
		Color.FromRgb(0xFA, 0xBE, 0xBE), // Pink
		Color.FromRgb(0x00, 0x80, 0x80), // Teal
		Color.FromRgb(0xE6, 0xBE, 0xFF), // Lavender
		Color.FromRgb(0xAA, 0x6E, 0x28), // Brown
		Color.FromRgb(0x80, 0x00, 0x00), // Maroon
		Color.FromRgb(0xAA, 0xFF, 0xC3), // Mint
		Color.FromRgb(0x80, 0x80, 0x00), // Olive
		Color.FromRgb(0xFF, 0xD7, 0xB4), // Apricot
		Color.FromRgb(0x00, 0x00, 0x80)  // Navy
	];
}
