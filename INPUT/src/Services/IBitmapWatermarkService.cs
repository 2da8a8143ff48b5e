/*
 * Contract for writing a BitmapSource to an output file asynchronously.
 */
using System.IO;
using System.Threading.Tasks;
using System.Windows.Media.Imaging;

namespace INPUT.Services
{
    public interface IBitmapWatermarkService
    {
        Task SaveAsync(BitmapSource bitmap, FileInfo outputFile);
    }
}
