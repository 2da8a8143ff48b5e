/*
 * Gives the base converter the Material Design Icons glyph typeface, loaded lazily the first time
 * it is read.
 */
using System.Windows.Media;
namespace INPUT.Converters;

public class GlyphMdiIconConverter : GlyphIconConverterBase
{
    protected override GlyphTypeface Typeface => IconTypeface.Value;

    private static Lazy<GlyphTypeface> IconTypeface { get; } = new(() => LoadTypeface(@"Assets\Fonts\materialdesignicons-webfont.ttf"));
}
