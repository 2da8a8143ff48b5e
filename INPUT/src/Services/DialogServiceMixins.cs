/*
 * Lets a caller ask the user for an image file through a dialog service and load it as a colour
 * OpenCV matrix, reducing cancellation, unreadable files and exceptions to a false result.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using INPUT.Interfaces;
using INPUT.Models;
using OpenCvSharp;

namespace INPUT.Services
{
    internal static class DialogServiceMixins
    {
        private static NLog.Logger Logger { get; } = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// When no file types are given, the picker falls back to the image-file filter.
        /// </summary>
        public static bool TryLoadImage(this IDialogService dialogService, [NotNullWhen(true)] out Mat? imageMat, [NotNullWhen(true)] out FileInfo? fileInfo, DialogData? filePickerFileTypes = null)
        {
            ArgumentNullException.ThrowIfNull(dialogService);
    
            // get file path
            FileInfo? inputImageFileInfo = dialogService.GetFileFromUser(filePickerFileTypes ?? DialogData.ImageFiles);
            // The chosen file is returned even when loading fails, so the caller can still name
            // it.
            fileInfo = inputImageFileInfo;
            imageMat = null;
            if (inputImageFileInfo == null)
            {
                return false;
            }

            // load image into memory
            try
            {
                Mat inputImageMat = Cv2.ImRead(inputImageFileInfo.FullName, ImreadModes.Color);
                imageMat = inputImageMat;

                // ImRead signals an unreadable or unsupported file with an empty matrix rather
                // than an exception, so zero size means failure.
                if (inputImageMat.Height == 0 || inputImageMat.Width == 0)
                {
                    return false;
                }

                return true;

            }
            catch (Exception ex)
            {
                // Exceptions are logged here and not rethrown.
                Logger.Error(ex, "Error loading image");
                return false;
            }

        }

    }
}
