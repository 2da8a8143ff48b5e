using System.Windows.Media.Imaging;

using OpenCvSharp;
using OpenCvSharp.WpfExtensions;

namespace INPUT.Models
{
    /// <summary>
    ///     Represents a bitmap snapshot buffer.
    /// </summary>
    public record BitmapSnapshotBuffer
    {
        #region Fields

        /// <summary>
        ///     The synchronization lock.
        /// </summary>
        private readonly object syncLock = new();

        /// <summary>
        ///     The original pixel data.
        /// </summary>
        private readonly byte[] originalPixelData;

        /// <summary>
        ///     The buffer.
        /// </summary>
        private readonly byte[] buffer;

        /// <summary>
        ///     The pixel width.
        /// </summary>
        private readonly int width;

        /// <summary>
        ///     The pixel height.
        /// </summary>
        private readonly int height;

        /// <summary>
        ///     The stride.
        /// </summary>
        private readonly int stride;

        /// <summary>
        ///     The number of bytes in a pixel.
        /// </summary>
        private readonly int bytesPerPixel;

        #endregion

        #region Properties

        /// <summary>
        ///     Gets the synchronization lock.
        /// </summary>
        private object Lock
        {
            get
            {
                return syncLock;
            }
        }

        /// <summary>
        ///     Gets the original pixel data.
        /// </summary>
        private byte[] OriginalPixelData
        {
            get
            {
                return originalPixelData;
            }
        }

        /// <summary>
        ///     Gets the buffer.
        /// </summary>
        private byte[] Buffer
        {
            get
            {
                return buffer;
            }
        }

        /// <summary>
        ///     Gets the pixel width.
        /// </summary>
        public int Width
        {
            get
            {
                return width;
            }
        }

        /// <summary>
        ///     Gets the pixel height.
        /// </summary>
        public int Height
        {
            get
            {
                return height;
            }
        }

        /// <summary>
        ///     Gets the stride.
        /// </summary>
        public int Stride
        {
            get
            {
                return stride;
            }
        }

        /// <summary>
        ///     Gets the number of bytes in a pixel.
        /// </summary>
        public int BytesPerPixel
        {
            get
            {
                return bytesPerPixel;
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        ///     Initializes the snapshot buffer.
        /// </summary>
        /// <param name="bitmapSource">The bitmap source.</param>
        public BitmapSnapshotBuffer( BitmapSource bitmapSource )
        {
            // Width, height and bytes per pixel are fixed at construction; later changes to the
            // source bitmap are not reflected here.
            width = bitmapSource.PixelWidth;
            height = bitmapSource.PixelHeight;
            // Rounds bits up to whole bytes, so a 32-bit format gives 4 and a 24-bit format gives
            // 3.
            bytesPerPixel = ( bitmapSource.Format.BitsPerPixel + 7 ) / 8;
            // Rows are packed with no padding, so a 640-pixel-wide, 4-byte image has a stride of
            // 2560 and needs 2560 * height bytes.
            stride = Width * BytesPerPixel;
            originalPixelData = new byte[Height * Stride];
            bitmapSource.CopyPixels(OriginalPixelData, Stride, 0);
            // The working buffer is a separate copy, so edits made through it never touch the
            // original pixels that Reset restores from.
            buffer = OriginalPixelData.ToArray();
        }

        #endregion

        #region Methods

        /// <summary>
        ///     Creates an <see cref="Mat"/>.
        /// </summary>
        /// <returns>The <see cref="Mat"/>.</returns>
        public Mat CreateMat()
        {
            // Treats the pixels as one 8-bit channel per byte, so the channel count always
            // matches BytesPerPixel and the stride.
            return Mat.FromPixelData(Height, Width, MatType.CV_8UC(BytesPerPixel), Buffer, Stride);
        }

        /// <summary>
        ///     Creates a <see cref="WriteableBitmap"/>.
        /// </summary>
        /// <returns>The <see cref="WriteableBitmap"/>.</returns>
        public WriteableBitmap CreateWriteableBitmap()
        {
            // The Mat is released once the bitmap has been created from it, so the returned bitmap
            // is the only image left for the caller to hold.
            using ( var mat = CreateMat() )
            {
                return mat.ToWriteableBitmap();
            }
        }

        /// <summary>
        ///     Copies the buffer into a <see cref="WriteableBitmap"/> of the same size.
        /// </summary>
        /// <param name="bitmap">The bitmap.</param>
        public void CopyTo( WriteableBitmap bitmap )
        {
            lock ( Lock )
            {
                bitmap.WritePixels(new System.Windows.Int32Rect(0, 0, Width, Height), Buffer, Stride, 0);
            }
        }

        /// <summary>
        ///     Resets the video snapshot buffer.
        /// </summary>
        public void Reset()
        {
            lock ( Lock )
            {
                // Restores the working buffer to the pixels captured at construction; the lock
                // keeps concurrent resets from overlapping.
                OriginalPixelData.CopyTo(Buffer, 0);
            }
        }

        #endregion
    }
}
