/*
 * Turns a one-character string, or a surrogate pair, into a DrawingImage that shows that
 * character's glyph from a typeface supplied by the derived class. Font files are copied from disk
 * into an in-memory package that every derived converter shares, so a GlyphTypeface can be built
 * from a pack URI. Strings the typeface cannot draw yield UnsetValue, so the binding falls back.
 */
using System.IO;
using System.IO.Packaging;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Media;
using INPUT.Lib.Utilities;

namespace INPUT.Converters
{
    public abstract class GlyphIconConverterBase : MarkupValueConverter
    {
        /// <summary>
        /// Static, so all derived converters put their font parts into the same registered package.
        /// </summary>
        private static MemoryPackage Package { get; } = new();

        protected abstract GlyphTypeface Typeface { get; }

        protected static GlyphTypeface LoadTypeface(string path)
        {
            // The path is resolved against the application base directory, not the working
            // directory, and the GlyphTypeface reads the package copy rather than this stream.
            using var stream = File.OpenRead(Path.Combine(AppContext.BaseDirectory, path));
            return new GlyphTypeface(Package.CreatePart(stream));
        }

        public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is not string s)
                return DependencyProperty.UnsetValue;

            // Any other length, or an unpaired surrogate, gives -1; for example the pair U+D83D
            // U+DE00 gives code point 0x1F600.
            var unicode = s switch
            {
                [var c] => c,
                [var hi, var lo] when char.IsHighSurrogate(hi) && char.IsLowSurrogate(lo) => char.ConvertToUtf32(hi, lo),
                _ => -1
            };

            if (unicode < 0)
                return DependencyProperty.UnsetValue;

            var typeface = Typeface;
            // Characters missing from CharacterToGlyphMap produce UnsetValue instead of a blank
            // glyph.
            if (!typeface.CharacterToGlyphMap.TryGetValue(unicode, out var glyph))
                return DependencyProperty.UnsetValue;

            // The drawing comes from a parsed XAML template, and its empty GlyphRun is replaced
            // just below.
            var drawing = (GlyphRunDrawing)XamlReader.Parse(@"<GlyphRunDrawing
                xmlns=""http://schemas.microsoft.com/winfx/2006/xaml/presentation""
                xmlns:x=""http://schemas.microsoft.com/winfx/2006/xaml""
                xmlns:Sti=""http://schemas.microsoft.com/surface/2008/xaml/platform/input"">
                <GlyphRunDrawing.GlyphRun>
                    <GlyphRun />
                </GlyphRunDrawing.GlyphRun>
            </GlyphRunDrawing>");

            // One glyph at em size 12 with its baseline origin at (0,0) and zero advance width.
            drawing.GlyphRun = new GlyphRun(typeface,
                bidiLevel: 0,
                isSideways: false,
                renderingEmSize: 12,
                pixelsPerDip: 1,
                glyphIndices: [glyph],
                baselineOrigin: default,
                advanceWidths: [0],
                glyphOffsets: [default],
                characters: [],
                deviceFontName: string.Empty,
                clusterMap: null,
                caretStops: null,
                language: XmlLanguage.Empty
            );

            return new DrawingImage
            {
                Drawing = drawing
            };
        }
    }

    internal sealed class MemoryPackage : Disposable
    {
        private bool _Disposed;

        private Uri PackageUri { get; }
        private Package Package { get; }

        public MemoryPackage()
        {
            // A new GUID for each instance keeps the package URI unique in the process-wide
            // PackageStore.
            PackageUri = new Uri($"input://{Guid.NewGuid()}", UriKind.Absolute);

            Package = Package.Open(new MemoryStream(), FileMode.Create);
            // Registering the package lets WPF resolve pack URIs under PackageUri, which is how
            // GlyphTypeface reaches the parts.
            PackageStore.AddPackage(PackageUri, Package);
        }

        public Uri CreatePart(Stream stream, string contentType = "application/octet-stream")
        {
            var path = new Uri($"/{Guid.NewGuid()}", UriKind.Relative);
            using var partStream = Package.CreatePart(path, contentType).GetStream();

            stream.CopyTo(partStream);
            return PackUriHelper.Create(PackageUri, path);
        }

        public void DeletePart(Uri packUri)
        {
            // URIs with no part component are ignored.
            if (PackUriHelper.GetPartUri(packUri) is not { } path)
                return;

            Package.DeletePart(path);
        }

        protected override void Dispose(bool disposing)
        {
            // Cleanup runs once, and only from an explicit Dispose call.
            if (!disposing || _Disposed)
                return;

            PackageStore.RemovePackage(PackageUri);
            Package.Close();
            _Disposed = true;
        }
    }
}
