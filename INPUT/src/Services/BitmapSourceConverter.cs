/*
 * Turns a decoded frame into a WPF bitmap by running the frame's own conversion through the
 * dispatcher, so the bitmap is created on the dispatcher's thread.
 */
using Norderio.Ffmpeg.Util;

using INPUT.Ffmpeg;
using INPUT.Interfaces;

using System.Windows.Media.Imaging;

namespace INPUT.Services;

public class BitmapSourceConverter(IDispatcher dispatcher) : IBitmapSourceConverter
{
    private readonly IDispatcher _Dispatcher = dispatcher ?? throw new ArgumentNullException(bvb.pvx(57780));

    public async ValueTask<BitmapSource> ToBitmapSource(Frame frame)
    {
        return await _Dispatcher.InvokeAsync(() => frame.ToWriteableBitmap());
    }
}
