/*
 * Holds the state of a dialog that previews lens distortion correction on a fixed source image.
 * Changing K1, K2 or either center coordinate re-renders the preview on a thread-pool task through
 * the image overlay service. The service corrects the image, and the mapped center is drawn on it
 * as a lime point. Each render takes a new token from the cancellation manager, and a render whose
 * token has been cancelled disposes its result instead of publishing it. Replacing Image disposes
 * the previous matrix.
 */
using CommunityToolkit.Mvvm.Messaging;

using INPUT.Imaging;
using INPUT.Imaging.LensCorrection;
using INPUT.Interfaces;
using INPUT.Lib;
using INPUT.Lib.Utilities;
using INPUT.Messages;

using OpenCvSharp;

using System;
using System.Threading;
using System.Threading.Tasks;

namespace INPUT.ViewModels.Dialogs
{
    internal class DistortionPreviewViewModel : DialogViewModel
    {
        private readonly IImageOverlayService _ImageService;
        private readonly Size _OutputSize;
        private readonly Mat _OriginalImage;
        private readonly CancellationManager _CancellationManager = new();

        private double _K1;
        private double _K2;
        private int _CenterX;
        private int _CenterY;

        private Mat _Image;

        private bool _IsBusy;

        public DistortionPreviewViewModel(Mat originalImage, Size outputSize, double k1, double k2, double? centerX, double? centerY, IImageOverlayService imageService, IMessenger messenger, IDispatcher dispatcher) : base(messenger, dispatcher)
        {
            _ImageService = imageService ?? throw new ArgumentNullException(nameof(imageService));
            _OriginalImage = originalImage ?? throw new ArgumentNullException(nameof(originalImage));

            _OutputSize = outputSize;

            _K1 = k1;
            _K2 = k2;
            // The center is stored in pixels, and a null fraction means the middle: with a width
            // of 1000, null gives 500 and 0.25 gives 250.
            _CenterX = (int)(originalImage.Width * (centerX ?? 0.5));
            _CenterY = (int)(originalImage.Height * (centerY ?? 0.5));

            _Image = _OriginalImage.Clone();
            // The first render happens only when both coefficients are nonzero; otherwise Image
            // starts as an uncorrected clone.
            if ((k1 > 0 || k1 < 0) && (k2 > 0 || k2 < 0))
            {
                UpdateImage();
            }
        }

        public double K1
        {
            get => _K1;
            set
            {
                value = Math.Round(value, 3);

                if (!SetProperty(ref _K1, value)) return;
                // K2 follows K1 through the field rather than its setter, so only one render
                // starts: K1 = 0.2 gives K2 = -0.02.
                _K2 = Math.Round(value / -10d, 3);
                OnPropertyChanged(nameof(K2));
                UpdateImage();
            }
        }

        public double K2
        {
            get => _K2;
            set
            {
                if (!SetProperty(ref _K2, value)) return;
                UpdateImage();
            }
        }

        public int CenterX
        {
            get => _CenterX;
            set
            {
                if (!SetProperty(ref _CenterX, value)) return;
                UpdateImage();
            }
        }

        public int CenterY
        {
            get => _CenterY;
            set
            {
                if (!SetProperty(ref _CenterY, value)) return;
                UpdateImage();
            }
        }

        public Mat Image
        {
            get => _Image;
            set
            {
                var oldValue = _Image;
                // The old matrix is disposed only when the value actually changes, so assigning
                // the same instance keeps it alive.
                if (!SetProperty(ref _Image, value)) return;
                oldValue?.Dispose();
            }
        }

        public bool IsBusy
        {
            get => _IsBusy;
            private set => SetProperty(ref _IsBusy, value);
        }


        private async void UpdateImage()
        {
            var token = _CancellationManager.GetNextToken();

            Mat? image;
            try
            {
                // ConfigureAwait(false) means the code after this await, including the Image
                // assignment, can run on a thread-pool thread.
                image = await Task.Run(() => CreatePreviewImage(token), token).ConfigureAwait(false);
            }
            catch (OperationCanceledException)
            {
                return;
            }
            if (!token.IsCancellationRequested)
            {
                Image = image;
            }
            else
            {
                // The result can be null when correction failed.
                image?.Dispose();
            }
        }

        private Mat? CreatePreviewImage(CancellationToken token)
        {
            IsBusy = true;
            try
            {
                // This turns the pixel center back into a fraction, e.g. 500 / 1000 = 0.5, for the
                // correction call.
                var xPercentual = CenterX / (double)_OriginalImage.Width;
                var yPercentual = CenterY / (double)_OriginalImage.Height;

                using var result = _ImageService.LensCorrection(_OriginalImage, _OutputSize, K1, K2, xPercentual, yPercentual, token);
                if (result.Success)
                {
                    // The center is mapped with the same coefficients, so the marker lands where
                    // the chosen center appears in the corrected output.
                    var points = _ImageService.LensCorrectionPoints(
                        new[] { new Point2d(CenterX, CenterY) },
                        _OriginalImage.Size(),
                        _OutputSize,
                        K1, K2);

                    var preview = result.Result;
                    preview.DrawPoints(points, Scalar.Lime, 10);
                    return preview;
                }
            }
            finally
            {
                IsBusy = false;
            }

            // A failed correction returns null, and if the request is still current, UpdateImage
            // sets Image to null and disposes the previous preview.
            return null;
        }
    }
}
