/*
 * Gives the base converter the bundled icon-font glyph typeface, loaded once on first use.
 */
using System.Windows.Media;
namespace INPUT.Converters;

public class GlyphIconConverter : GlyphIconConverterBase
{
    protected override GlyphTypeface Typeface => IconTypeface.Value;

    private static Lazy<GlyphTypeface> IconTypeface { get; } = new(() => LoadTypeface(@"Assets\Fonts\INPUT-Icons.ttf"));

}
