/*
 * Averages a set of images pixel by pixel on a background task. Each file is added into a float
 * accumulator sized from the first image, then the sum is divided by the image count and written
 * to the output path. Any exception is logged, not rethrown.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

using INPUT.Lib.Execution.Steps;

using Microsoft.Extensions.Logging;

using OpenCvSharp;

namespace INPUT.Imaging;

public class FrameAveraging(ILogger<FrameAveraging> logger) : IFrameAverager
{
    private ILogger<FrameAveraging> Logger { get; } = logger ?? throw new ArgumentNullException(nameof(logger));

    public async Task FrameAverageAsync(IEnumerable<string> imageFiles,string outputFile,CancellationToken token)
    {
        ArgumentNullException.ThrowIfNull(imageFiles);

        if (string.IsNullOrEmpty(outputFile))
        {
            throw new ArgumentNullException(nameof(outputFile));
        }

        await Task.Run(() =>
        {
            try
            {
                Mat? accumLate = null;
                var count = 0;
                foreach (var file in imageFiles)
                {
                    token.ThrowIfCancellationRequested();

                    using var image = Cv2.ImRead(file);
                    // The first image sets the accumulator's size and channel count, and later
                    // images are expected to match it.
                    accumLate ??= Mat.Zeros(image.Size(), MatType.CV_32FC(image.Channels()));
                    Cv2.Accumulate(image, accumLate, null);
                    count++;
                }

                token.ThrowIfCancellationRequested();

                // An empty sequence reads no file, so nothing is written.
                if (accumLate is null)
                {
                    return;
                }

                // Every channel gets the count: three 3-channel images give (3,3,3,0).
                var scalars = new Scalar(0,0,0,0);
                for (var i = 0; i < accumLate.Channels(); i++)
                {
                    scalars[i] = count;
                }

                using var division = new Mat(accumLate.Size(), MatType.CV_32FC(accumLate.Channels()), scalars);
                using var divisor = new Mat(accumLate.Size(), MatType.CV_32FC(accumLate.Channels()), scalars);
                // Element-wise division turns each summed pixel into its mean and overwrites the
                // division Mat's initial values.
                Cv2.Divide(accumLate, divisor, division);

                Cv2.ImWrite(outputFile,division);
            }
            catch(Exception e)
            {
                Logger.LogError(e,"An error occurred while generating the average frame");
            }
        }, token).ConfigureAwait(false);
    }
}
