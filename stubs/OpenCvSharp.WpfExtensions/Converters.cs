// Stand-in for the OpenCvSharp4.WpfExtensions package (not served here): only the members the app uses.
// Converts 8-bit 1, 3 and 4 channel Mats (gray, BGR, BGRA) to WPF bitmaps and back.
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace OpenCvSharp.WpfExtensions
{
    public static class BitmapSourceConverter
    {
        public static BitmapSource ToBitmapSource(this Mat src)
        {
            var format = FormatOf(src);
            using var continuous = src.IsContinuous() ? null : src.Clone();
            var m = continuous ?? src;
            var bitmap = BitmapSource.Create(m.Width, m.Height, 96, 96, format, null, m.Data, (int)(m.Step() * m.Height), (int)m.Step());
            bitmap.Freeze();
            return bitmap;
        }

        public static Mat ToMat(this BitmapSource src)
        {
            var source = src.Format == PixelFormats.Gray8 || src.Format == PixelFormats.Bgr24 || src.Format == PixelFormats.Bgra32
                ? src
                : new FormatConvertedBitmap(src, PixelFormats.Bgra32, null, 0);
            var type = source.Format == PixelFormats.Gray8 ? MatType.CV_8UC1 : source.Format == PixelFormats.Bgr24 ? MatType.CV_8UC3 : MatType.CV_8UC4;
            var mat = new Mat(source.PixelHeight, source.PixelWidth, type);
            source.CopyPixels(System.Windows.Int32Rect.Empty, mat.Data, (int)(mat.Step() * mat.Height), (int)mat.Step());
            return mat;
        }

        internal static PixelFormat FormatOf(Mat src)
        {
            // Only 8-bit depth is accepted here; the package's converters also take 16-bit images,
            // such as Gray16 for one channel.
            if (src.Depth() != MatType.CV_8U) throw new ArgumentException("Only 8-bit images are supported.", nameof(src));
            return src.Channels() switch
            {
                1 => PixelFormats.Gray8,
                3 => PixelFormats.Bgr24,
                4 => PixelFormats.Bgra32,
                _ => throw new ArgumentException("Only 1, 3 or 4 channel images are supported.", nameof(src))
            };
        }
    }

    public static class WriteableBitmapConverter
    {
        public static WriteableBitmap ToWriteableBitmap(this Mat src)
        {
            var bitmap = new WriteableBitmap(src.Width, src.Height, 96, 96, BitmapSourceConverter.FormatOf(src), null);
            using var continuous = src.IsContinuous() ? null : src.Clone();
            var m = continuous ?? src;
            bitmap.WritePixels(new System.Windows.Int32Rect(0, 0, m.Width, m.Height), m.Data, (int)(m.Step() * m.Height), (int)m.Step());
            return bitmap;
        }
    }
}
