/*
 * Loads an image from disk, draws a centred play-button badge on it, and saves the result as a new
 * file in the same folder, returning that file's path. The badge is a half-transparent black
 * square with a gray triangle and a gray circle outline inside it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

namespace INPUT.Services
{
    public class PlayButtonOverlayService
        : IPlayButtonOverlayService
    {
        public string AddPlayButtonOverlay(string imagePath)
        {
            using Bitmap bitmap = new(imagePath);
            // Calculate the size of the play button as 20% of the image's smaller dimension
            double playButtonSize = Math.Min(bitmap.Width, bitmap.Height) * 0.2;

            // These are the square's top-left corner coordinates; for example, a 1000×500 image
            // gives a badge size of 100, so x = 450 and y = 200.
            double x = bitmap.Width / 2d - playButtonSize / 2d;
            double y = bitmap.Height / 2d - playButtonSize / 2d;
            using Graphics graphicsContext = Graphics.FromImage(bitmap);
            ColorMatrix colorMatrix = new()
            {
                Matrix33 = 0.5f
            };

            using ImageAttributes imageAttributes = new();
            imageAttributes.SetColorMatrix(colorMatrix, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);

            using Pen pen = new(Color.Black, 1);
            using SolidBrush brush = new(Color.Gray);
            using Pen whitePen = new(brush, 1);
            var rect = new Rectangle((int)x, (int)y, (int)playButtonSize, (int)playButtonSize);
            // The circle is inset by 5% on each side and spans 90% of the square.
            var innerRect = new Rectangle(
                (int)x + (int)(playButtonSize * 0.05),
                (int)y + (int)(playButtonSize * 0.05),
                (int)(playButtonSize * 0.9),
                (int)(playButtonSize * 0.9));

            using var overlayBrush = new SolidBrush(Color.FromArgb(128, Color.Black));
            // Alpha 128 makes the square about half transparent.
            graphicsContext.FillRectangle(overlayBrush, rect);

            // The triangle's vertices are fractions of the square; for a 100-pixel square they are
            // (left+31, top+20), (left+31, bottom−20) and (right−16, top+50).
            int x1 = rect.Left + (int)(rect.Width * 0.31);
            int y1 = rect.Top + (int)(rect.Height * 0.2);
            int x2 = rect.Left + (int)(rect.Width * 0.31);
            int y2 = rect.Bottom - (int)(rect.Height * 0.2);
            int x3 = rect.Right - (int)(rect.Width * 0.16);
            int y3 = rect.Top + (int)(rect.Height * 0.5);

            var pts = new List<Point>(3);
            // Setting the count to 3 makes AsSpan return three writable slots; otherwise the span
            // would be empty and the indexing below would throw.
            System.Runtime.InteropServices.CollectionsMarshal.SetCount(pts, 3);
            var span = System.Runtime.InteropServices.CollectionsMarshal.AsSpan(pts);
            span[0] = new Point(x1, y1); span[1] = new Point(x2, y2); span[2] = new Point(x3, y3);
            graphicsContext.FillPolygon(brush, pts.ToArray());
            graphicsContext.DrawEllipse(whitePen, innerRect);

            var fileInfo = new System.IO.FileInfo(imagePath);

            // For example, C:\a\photo.jpg becomes C:\a\photo_param.jpg.
            var outputPath = $"{fileInfo.FullName.Replace(fileInfo.Extension, string.Empty, StringComparison.OrdinalIgnoreCase).TrimEnd('.')}_param{fileInfo.Extension}";
            bitmap.Save(outputPath);
            return outputPath;
        }
    }
}
