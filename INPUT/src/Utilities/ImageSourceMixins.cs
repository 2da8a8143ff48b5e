/*
 * Converts between WPF images, GDI+ bitmaps and files. LoadFromFile and Save read and write image
 * files, and Save picks its encoder from the file extension. ToBitmapSourceWithSize copies a GDI+
 * bitmap into a scaled WPF source through a native handle, which the nested NativeMethods class
 * releases.
 */
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Interop;
using System.Windows.Media.Imaging;

namespace INPUT.Utilities;
public static class ImageSourceMixins
{
    public static BitmapImage LoadFromFile(this BitmapImage bitmap, string filePath)
    {
        ArgumentNullException.ThrowIfNull(bitmap);

        ArgumentNullException.ThrowIfNull(filePath);

        using var stream = File.OpenRead(filePath);

        bitmap.BeginInit();

        // OnLoad makes EndInit read the whole stream, so the using block can close the file
        // afterwards; Freeze then makes the image immutable and usable from other threads.
        bitmap.CacheOption = BitmapCacheOption.OnLoad;

        bitmap.StreamSource = stream;

        bitmap.EndInit();

        bitmap.Freeze();

        return bitmap;
    }

    public static BitmapSource ToBitmapSourceWithSize(this Bitmap src, int width, int height)
    {
        ArgumentNullException.ThrowIfNull(src);

        nint handle = IntPtr.Zero;

        try
        {
            // GetHbitmap creates a GDI bitmap that this method owns. The pixels are copied into
            // the returned source, so the handle is deleted in finally, even when the conversion
            // throws.
            handle = src.GetHbitmap();

            return System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(
                handle,
                IntPtr.Zero,
                System.Windows.Int32Rect.Empty,
                BitmapSizeOptions.FromWidthAndHeight(width, height));
        }
        finally
        {
            if (handle != IntPtr.Zero)
                NativeMethods.DeleteObject(handle);
        }
    }

    /// <summary>
    /// Reads the image from the stream while it is being initialised (between BeginInit and EndInit), so the stream
    /// may be closed afterwards. The extension names the stream's format and is left as it is.
    /// </summary>
    public static void SetSourceEx(this BitmapImage bitmapImage, System.IO.Stream imageStream, ref string extension)
    {
        ArgumentNullException.ThrowIfNull(bitmapImage);
        ArgumentNullException.ThrowIfNull(imageStream);

        bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
        bitmapImage.StreamSource = imageStream;
    }

    public static void Save(this BitmapSource bitmapSource, FileInfo outputFile)
    {
        ArgumentNullException.ThrowIfNull(bitmapSource);

        ArgumentNullException.ThrowIfNull(outputFile);

        // Upper-casing lets mixed-case names match: photo.Jpeg gets a JPEG encoder, while an
        // unknown or missing extension such as .webp falls back to BMP.
        string extension = outputFile.Extension.ToUpperInvariant();

        BitmapEncoder encoder = extension switch
        {
            ".JPG" or ".JPEG" => new JpegBitmapEncoder(),
            ".TIF" or ".TIFF" => new TiffBitmapEncoder(),
            ".GIF" => new GifBitmapEncoder(),
            ".PNG" => new PngBitmapEncoder(),
            _ => new BmpBitmapEncoder(),
        };

        encoder.Frames.Add(BitmapFrame.Create(bitmapSource));

        // FileInfo.Create overwrites any existing file, and the encoder writes the single frame
        // added above.
        using var stream = outputFile.Create();

        encoder.Save(stream);
    }

    private static class NativeMethods
    {
        [DllImport("gdi32", EntryPoint = "DeleteObject")]
        [DefaultDllImportSearchPaths(DllImportSearchPath.SafeDirectories)]
        public static extern int DeleteObject(IntPtr hObject);
    }
}
