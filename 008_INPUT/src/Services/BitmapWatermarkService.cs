using INPUT.Interfaces;
using INPUT.Lib.Common.Licensing;
using INPUT.Utilities;

using Microsoft.Extensions.DependencyInjection;

using System.IO;
using System.Windows.Media.Imaging;
using INPUT.Lib.Common.Licensing;

namespace INPUT.Services;

public partial class BitmapWatermarkService(IFeatureToggle featureToggle, IDispatcher dispatcher) : IBitmapWatermarkService
{
    private readonly IFeatureToggle _FeatureToggle = featureToggle ?? throw new ArgumentNullException(bvb.pvx(57769));
    private readonly IDispatcher _Dispatcher = dispatcher ?? throw new ArgumentNullException(bvb.pvx(57823));

    public async Task SaveAsync(BitmapSource bitmap, FileInfo outputFile)
    {
        // A null bitmap is ignored and nothing is written.
        if (bitmap is null)
        {
            return;
        }

        // Watermarking and saving run together on the UI thread, which the bitmap requires for
        // access.
        await _Dispatcher.InvokeAsync(() =>
        {
            var watermarkEnabled = _FeatureToggle.IsFeatureEnabled(LicenseFeature.ExportWatermark);

            // When the license enables the watermark, the watermarked copy replaces the original
            // before saving.
            if (watermarkEnabled)
            {
                bitmap = ApplyWatermark(bitmap);
            }

            bitmap.Save(outputFile);
        }).ConfigureAwait(false);
    }
}
