/*
 * Turns a bound video file, one of its audio streams and an optional duration into a Preview
 * object whose Image fills in later with a waveform picture. The Preview constructor starts Load
 * without awaiting it. Load takes the waveform from the cache, or has it generated on a miss,
 * decodes and freezes it, and passes the stream to SaveCachedStream. It then crops equal margins
 * from the top and bottom, as found by NonEmptyRow. Any exception is logged, and Image stays null.
 */
using System;
using System.Buffers;
using System.Buffers.Binary;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using CommunityToolkit.Mvvm.ComponentModel;
using INPUT.Converters;
using INPUT.Lib;
using INPUT.Lib.Models;
using INPUT.Lib.Services.Ffmpeg;
using INPUT.Services;
using Microsoft.Extensions.Logging;

namespace INPUT.Views.Interrogate;

public partial class AudioWaveformTimelineConverter : MarkupMultiValueConverter
{
    public override object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
        // The list pattern needs exactly three values, and the third must be a TimeSpan or null.
        // The stream must also belong to the file's own streams and be audio.
        if (values is
            [
                VideoFileInfo file and { Metadata.Streams: not null },
                Stream stream,

                            // MCS is a struct, which WPF has no concept of, check not null or type match before casing.
                            TimeSpan or null
            ] && file.Metadata.Streams.Contains(stream) && stream.Types == StreamTypes.Audio)
            return new Preview(file, stream.Index, values[2] as TimeSpan?);

        // Returning UnsetValue makes WPF use the binding's fallback instead of a preview.
        return DependencyProperty.UnsetValue;
    }

    private partial class Preview : ObservableObject
    {
        /// <summary>
        /// Load is async void, so the object returns at once; the binding picks up Image through
        /// its change notification.
        /// </summary>
        public Preview(VideoFileInfo file, int streamIndex, TimeSpan? duration) => Load(file, streamIndex, duration);

        /// <summary>
        /// Returns the first row, in the order given, that holds a pixel different from the first
        /// pixel of row 0, or 0 if none differs. That first pixel is only captured once row 0 is
        /// visited; before then, pixels are compared against 0.
        /// </summary>
        private int NonEmptyRow(BitmapImage bitmap, IEnumerable<int> rows)
        {
            var stride = bitmap.PixelWidth * 4;
            // The rented array may be longer than stride; only its first stride bytes are filled
            // and read.
            var row = ArrayPool<byte>.Shared.Rent(stride);

            try
            {
                int firstValue = 0;

                foreach (var r in rows)
                {
                    var rect = new Int32Rect(0, r, bitmap.PixelWidth, 1);
                    bitmap.CopyPixels(rect, row, stride, 0);

                    // The bound stride - 4 leaves the last pixel of each row unchecked.
                    for (int x = 0, value; x < stride - 4; x += 4)
                    {
                        value = BinaryPrimitives.ReadInt32LittleEndian(row.AsSpan(x));

                        if (x == 0 && r == 0)
                            firstValue = value;
                        else if (firstValue != value)
                            return r;
                    }
                }

                return 0;
            }
            finally
            {
                ArrayPool<byte>.Shared.Return(row);
            }
        }

        [ObservableProperty]
        private ImageSource? _Image;

        private async void Load(VideoFileInfo file, int streamIndex, TimeSpan? duration)
        {
            Locator.GetRequiredServices<AudioImageService, IAudioVisualCacheService, ILogger<AudioWaveformTimelineConverter>>(out var image, out var cache, out var logger);

            try
            {
                var request = new ShowWavesPicRequest(file, streamIndex)
                {
                    Duration = duration,
                    Size = new(4096, 80),
                    AsMono = true,
                    CompressDynamics = true,
                    Color = new(0, 0, 0, 255)
                };
                // Cache first, and on a miss the image is generated. ConfigureAwait(true) resumes
                // on the captured context for the bitmap work and the Image update.
                using var stream = cache.GetCachedStream(request) ?? await image.GetAudioImageAsync(request).ConfigureAwait(true);
                
                if (stream is not null)
                {
                    var bitmap = new BitmapImage();
                    
                    bitmap.BeginInit();
                    
                    // OnLoad decodes everything during EndInit, so the stream can be disposed by
                    // the using afterwards.
                    bitmap.CacheOption = BitmapCacheOption.OnLoad;
                    bitmap.StreamSource = stream;

                    bitmap.EndInit();

                    bitmap.Freeze();

                    cache.SaveCachedStream(stream, request);

                    // Example: height 80, top 10, bottom 69 gives min(10, 80 - 69 = 11) = 10, so
                    // the crop starts at y 10 with height 60. Cropping the smaller margin from
                    // both sides keeps the waveform centred.
                    int top = NonEmptyRow(bitmap, Enumerable.Range(0, bitmap.PixelHeight)),
                        bottom = NonEmptyRow(bitmap, Enumerable.Range(0, bitmap.PixelHeight).Reverse()),
                        cropAmount = Math.Min(top, bitmap.PixelHeight - bottom);

                    Image = new CroppedBitmap(bitmap, new(0, cropAmount, bitmap.PixelWidth, bitmap.PixelHeight - cropAmount * 2));
                }
            }
            catch (Exception ex)
            {
                logger.LogError(ex, "Failed to create waveform preview");
            }
        }
    }
}
