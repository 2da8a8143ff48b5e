/*
 * Saves System.Drawing images as JPEG to a file path or a stream at a caller-chosen quality; each
 * overload fills a one-entry encoder parameter set and looks up the JPEG codec by its format GUID.
 */
using System.Drawing.Imaging;
using System.Linq;

namespace INPUT.Utilities
{
    internal static class ImageExtensions
    {
        public static void SaveJpeg(this System.Drawing.Image img, string filePath, long quality)
        {
            var encoderParameters = new EncoderParameters(1);

            try
            {
                encoderParameters.Param[0] = new EncoderParameter(Encoder.Quality, quality);
                img.Save(filePath, ImageExtensions.GetEncoder(ImageFormat.Jpeg), encoderParameters);
            }
            finally
            {
                // Disposing in finally releases the parameters even when Save throws.
                if (encoderParameters is not null) encoderParameters.Dispose();
            }
        }

        public static void SaveJpeg(this System.Drawing.Image img, System.IO.Stream stream, long quality)
        {
            var encoderParameters = new EncoderParameters(1);

            try
            {
                encoderParameters.Param[0] = new EncoderParameter(Encoder.Quality, quality);
                img.Save(stream, ImageExtensions.GetEncoder(ImageFormat.Jpeg), encoderParameters);
            }
            finally
            {
                if (encoderParameters is not null) encoderParameters.Dispose();
            }
        }

        private static ImageCodecInfo GetEncoder(ImageFormat format)
        {
            // Single throws if no codec, or more than one codec, matches the format GUID.
            return ImageCodecInfo.GetImageDecoders().Single(codec => codec.FormatID == format.Guid);
        }
    }
}
