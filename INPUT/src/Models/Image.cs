/*
 * Pairs a WPF image source with the container format it was decoded from, so the image can be
 * written back out in that same format. LoadFromStream decodes the first frame, and Save
 * re-encodes it with an encoder picked by the stored format id.
 */
using System;
using System.IO;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace INPUT.Models
{
    internal class Image
    {
        public ImageSource ImageSource { get; }
        private Guid ContainerFormatId { get; }

        public Image(ImageSource imageSource, Guid containerFormatId)
        {
            ArgumentNullException.ThrowIfNull(imageSource);

            this.ContainerFormatId = containerFormatId;
            this.ImageSource = imageSource;
        }

        public void Save(Stream stream)
        {
            var encoder = BitmapEncoder.Create(ContainerFormatId);
            // Only one frame is written. It is taken from ImageSource as a BitmapFrame, which is
            // what LoadFromStream supplies.
            encoder.Frames.Add(ImageSource as BitmapFrame);
            encoder.Save(stream);
        }

        public static Image LoadFromStream(Stream stream)
        {
            // OnLoad reads all pixel data during this call, so the stream is not needed after it
            // returns.
            var decoder = BitmapDecoder.Create(stream, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.OnLoad);
            if (decoder.CodecInfo?.ContainerFormat == Guid.Empty)
            {
                return null;
            }

            // Only the first frame is kept, and any other frames in the source are dropped.
            return new Image(decoder.Frames[0], decoder.CodecInfo?.ContainerFormat ?? Guid.NewGuid());
        }
    }
}
