/*
 * Turns four bound values into an observable preview image of one audio stream of a video file,
 * drawn either as a waveform or as a spectrum. Convert checks the inputs and builds a Preview,
 * whose constructor starts Load without awaiting it, so Image stays null until loading ends. Load
 * reads the picture from the cache service or else renders it through the audio image service. It
 * then decodes and freezes the picture, hands the stream back to the cache, and for waveforms
 * crops it to the rows that hold drawing.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media.Imaging;
using CommunityToolkit.Mvvm.ComponentModel;
using INPUT.Converters;
using INPUT.Lib;
using INPUT.Lib.Models;
using INPUT.Lib.Services.Ffmpeg;
using INPUT.Services;
using Microsoft.Extensions.Logging;

namespace INPUT.Views.Interrogate;

public partial class AudioWaveformConverter : MarkupMultiValueConverter
{
    public override object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
        // The four values are the file, the selected stream, the visual kind and an optional
        // duration; a null fourth value is accepted and becomes a null duration. The selected
        // stream must also appear in the file's own stream list, otherwise UnsetValue is returned.
        if (values is { Length: 4 } &&
            values[0] is VideoFileInfo file &&
            file.Metadata is { Streams: { } streams } &&
            values[1] is Stream selectedStream &&
            selectedStream.Types == StreamTypes.Audio &&
            values[2] is AudioVisual audioVisual &&
            (values[3] is TimeSpan || values[3] == null) &&
            streams.Contains(selectedStream))
        {
            return new Preview(
                    file,
                    selectedStream.Index,
                    audioVisual,
                    values[3] as TimeSpan?);
        }
        return DependencyProperty.UnsetValue;
    }

    public partial class Preview : ObservableObject
    {
        [ObservableProperty] private System.Windows.Media.ImageSource? _Image;

        private async Task Load(
            VideoFileInfo file,
            int streamIndex,
            AudioVisual audioVisual,
            TimeSpan? duration)
        {
            // Get services
            Locator.GetRequiredServices(
                out AudioImageService service,
                out IAudioVisualCacheService cacheService,
                out ILogger<AudioWaveformConverter> logger);

            try
            {
                AudioVisualizationRequestBase requestBase;

                if (audioVisual == AudioVisual.Waveform)
                {
                    requestBase = new ShowWavesPicRequest(file, streamIndex)
                    {
                        AsMono = false,
                        CompressDynamics = false,
                        Color = new Norderio.Ffmpeg.Models.Color(0, 0, 0, 255)
                    };
                }
                else if (audioVisual == AudioVisual.Spectrum)
                {
                    requestBase = new ShowSpectrumPicRequest(file, streamIndex);
                }
                else
                {
                    // This throw is caught by the handler below and logged, so Image stays null
                    // for an unknown visual kind.
                    throw new ArgumentException($"No operation is supported for {audioVisual}.");
                }

                // Both request kinds get the same 4096 by 2048 size and the optional duration
                // through a with-expression that copies the request.
                requestBase = requestBase with
                {
                    Size = new(4096, 2048)
                    , Duration = duration
                };


                // First, attempt to retrieve from cache
                using var stream = cacheService.GetCachedStream(requestBase)
                                   ?? await service.GetAudioImageAsync(requestBase).ConfigureAwait(true);

                if (stream is not null)
                {
                    var image = new BitmapImage();

                    image.BeginInit();
                    // OnLoad makes EndInit read the whole stream, so the image stays valid after
                    // the using declaration disposes the stream; Freeze lets the bitmap be used
                    // from other threads.
                    image.CacheOption = BitmapCacheOption.OnLoad;
                    image.StreamSource = stream;
                    image.EndInit();
                    image.Freeze();

                    cacheService.SaveCachedStream(stream, requestBase);

                    CroppedBitmap? cropped = null;

                    // Only crop if waveform
                    if (audioVisual == AudioVisual.Waveform)
                    {
                        var (cropTop, cropBottom) = GetDrawingBounds(image);

                        // A picture with no drawing gives (0, 0) and is shown uncropped.
                        if (cropBottom > 0)
                        {
                            // Crop the image (use the full width and only the vertical bounds we computed)
                            cropped = new CroppedBitmap(image, new(0, cropTop, (int)image.Width, cropBottom - cropTop));
                        }
                    }

                    // The cast gives both operands one type, so the cropped bitmap wins when
                    // present and the full image is used otherwise.
                    Image = (BitmapSource?)cropped ?? image;
                }
            }
            catch (Exception x)
            {
                logger.LogError(x, $"{nameof(AudioWaveformConverter)} Error during preview image rendering");
            }
        }

        public Preview(
            VideoFileInfo file,
            int streamIndex,
            AudioVisual audioVisual,
            TimeSpan? duration) => Load(file, streamIndex, audioVisual, duration); 
    }
    /// <summary>
    /// The rows of the waveform picture that hold drawing: the first drawn row and the row after the last
    /// one. A pixel is drawn when it differs from the background colour of the top-left pixel; a picture
    /// with no drawing gives (0, 0).
    /// </summary>
    private static (int Top, int Bottom) GetDrawingBounds(BitmapSource image)
    {
        var bgra = new FormatConvertedBitmap(image, System.Windows.Media.PixelFormats.Bgra32, null, 0);
        // Bgra32 uses four bytes per pixel, so one int holds exactly one pixel and a row is width
        // times four bytes.
        int width = bgra.PixelWidth, height = bgra.PixelHeight, stride = width * 4;
        if (width == 0 || height == 0) return (0, 0);

        var pixels = new int[width * height];
        bgra.CopyPixels(pixels, stride, 0);
        int background = pixels[0];

        int top = -1, bottom = -1;
        for (int y = 0; y < height; y++)
        {
            for (int x = 0; x < width; x++)
            {
                // Each row stops at its first non-background pixel. Top keeps the first such row
                // and bottom keeps the latest one. With drawing on rows 10 through 20, the result
                // is (10, 21), which gives a crop height of 11.
                if (pixels[y * width + x] == background) continue;
                if (top < 0) top = y;
                bottom = y;
                break;
            }
        }

        return top < 0 ? (0, 0) : (top, bottom + 1);
    }
}
