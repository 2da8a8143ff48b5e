using System.Data.Common;
using System.Threading.Tasks;
using System.Windows.Media.Imaging;
using Norderio.Ffmpeg.Util;

namespace INPUT.Services
{
    public interface IBitmapSourceConverter
    {
        /// <summary>
        /// This Frame comes from Norderio.Ffmpeg.Util, not the framing model used elsewhere.
        /// </summary>
        ValueTask<BitmapSource> ToBitmapSource(Frame frame);
    }
}
