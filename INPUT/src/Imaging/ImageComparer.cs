/*
 * Reads the image files in a directory in file-name order and writes each one to an output
 * directory, numbered from 1, along with a CSV report. The first image is copied unchanged. Each
 * later image is compared with the one before it in square blocks, and only the blocks where some
 * pixel differs are copied from the later image onto a black canvas. Each report row holds the
 * output path and the count of unchanged blocks. Compare runs the whole pass on a long-running
 * task and reports progress as a percentage, ending with 100.
 */
using System;
using System.IO;
using System.Linq;

using OpenCvSharp;

namespace INPUT.Imaging {
    /// <summary>
    /// Perform image analysis to find motion in a video.
    /// </summary>
    public class ImageComparer : INPUT.Lib.Execution.Steps.IImageComparer {
        private const string ReportFile = "data.csv";

        /// <summary>
        /// Matching ignores case, so ".JPG" is accepted too.
        /// </summary>
        private static readonly System.Collections.Generic.HashSet<string> _ValidExtensions = new System.Collections.Generic.HashSet<string>(System.StringComparer.InvariantCultureIgnoreCase) { ".bmp", ".gif", ".png", ".jpg", ".jpeg", ".tif", ".tiff" };

        public async System.Threading.Tasks.Task Compare(int rectSize, System.IO.DirectoryInfo sourceDirectory, System.IO.DirectoryInfo outputDirectory, System.IProgress<int> progress) =>
            await System.Threading.Tasks.Task.Factory.StartNew(() => {
                var inputDirectory = sourceDirectory.FullName;
                // Fails before the output directory or report is created.
                if (!System.IO.Directory.Exists(inputDirectory))
                    throw new System.ArgumentException($"Input directory not found: {inputDirectory}");
                var outputPath = outputDirectory.FullName;
                System.IO.Directory.CreateDirectory(outputPath);
                ProcessFiles(rectSize, inputDirectory, outputPath, progress);
                progress?.Report(100);
            }, System.Threading.CancellationToken.None, System.Threading.Tasks.TaskCreationOptions.LongRunning, System.Threading.Tasks.TaskScheduler.Default).ConfigureAwait(false);
        // Iterate over files processing them
        private static void ProcessFiles(int rectSize, string inputDirectory, string outputDirectory, System.IProgress<int> progress) {
            string outputFile;
            string? previousFile = default;
            var i = 1;

            // Passing false overwrites any earlier report. One row is written per input image.
            using var sw = new StreamWriter(System.IO.Path.Combine(outputDirectory, ReportFile), false);
            var verticalFiles = new System.Collections.Generic.List<string>();
            verticalFiles.AddRange(GetFiles(inputDirectory));

            foreach (var currentFile in verticalFiles) {
                // Outputs are named by position, not source name: a third file "photo.png" becomes
                // "3.png". Keeping the extension lets SaveImage pick the encoding.
                outputFile = System.IO.Path.Combine(outputDirectory, $"{i}{System.IO.Path.GetExtension(currentFile)}");
                // Clears any leftover from an earlier run, since File.Copy below throws if the
                // target exists.
                System.IO.File.Delete(outputFile);
                int numBlackBlocks;
                if (previousFile == null) {
                    System.IO.File.Copy(currentFile, outputFile);
                    numBlackBlocks = 0;
                } else {
                    using var outputImage = CompareTwoFiles(rectSize, previousFile, currentFile, out numBlackBlocks);
                    outputImage.SaveImage(outputFile);
                }

                sw.WriteLine($"{outputFile},{numBlackBlocks}");
                if (progress != null) {
                    // With 4 files, the second one reports 50.
                    progress.Report((int)(i * 100.0 / verticalFiles.Count));
                }

                i++;
                // The next comparison uses this source file, not the masked output.
                previousFile = currentFile;
            }
        }

        // Get all of the files that are valid images from the directory given
        private static System.Collections.Generic.IEnumerable<string> GetFiles(string directory) =>
            System.IO.Directory.EnumerateFiles(directory).Where(x => _ValidExtensions.Contains(System.IO.Path.GetExtension(x))).OrderBy(System.IO.Path.GetFileNameWithoutExtension);

        // Compare two files, looking for different blocks to create our return image for
        private static Mat CompareTwoFiles(int rectSize, string previousFile, string currentFile, out int numBlackBlocks) {
            // Both images are loaded as 3-channel colour, which matches the Vec3b reads below.
            // Block rectangles are sized from A and applied to B as well.
            using var inputImageA = Cv2.ImRead(previousFile, ImreadModes.Color);
            using var inputImageB = Cv2.ImRead(currentFile, ImreadModes.Color);
            int j, k;
            // Starts all black at A's size and type. Unchanged blocks stay black.
            var outputImage = (Mat)Mat.Zeros(inputImageA.Size(), inputImageA.Type());
            numBlackBlocks = 0;

            // This me being clever... including rectSize if we aren't an even division on the left/bottom image
            foreach (var x in Enumerable.Range(0, inputImageA.Width / rectSize + 1).Select(x => x * rectSize)) {
                foreach (var y in Enumerable.Range(0, inputImageA.Height / rectSize + 1).Select(y => y * rectSize)) {
                    j = Math.Min(rectSize, inputImageA.Height - y);
                    k = Math.Min(rectSize, inputImageA.Width - x);
                    if (j == 0 || k == 0) continue;
                    var isBlack = true;
                    using var imageAA = inputImageA.SubMat(new OpenCvSharp.Rect(x, y, k, j));
                    using var imageBB = inputImageB.SubMat(new OpenCvSharp.Rect(x, y, k, j));
                    using (var outputImage2 = new Mat()) {
                        // XOR is zero only where both pixels match in every channel.
                        Cv2.BitwiseXor(imageAA, imageBB, outputImage2);

                        var ms = new MatIndexer(outputImage2);
                        var val = 0;
                        // Scanning stops at the first non-zero pixel. val restarts at 0 on each
                        // row.
                        for (var height = 0; height < j && isBlack; height++) {
                            val = 0;
                            while (val < k && isBlack) {
                                var bleh = ms.Get<Vec3b>(height, val);
                                isBlack = bleh.Item0 == 0 && bleh.Item1 == 0 && bleh.Item2 == 0;
                                val++;
                            }
                        }
                    }
                    // Not black means we have differences
                    if (!isBlack) {
                        // These sub-matrices share memory with their parents, so CopyTo writes
                        // into outputImage.
                        using var roid = outputImage.SubMat(y, y + j, x, x + k);
                        using var cpy = inputImageB.SubMat(y, y + j, x, x + k);
                        cpy.CopyTo(roid);
                    } else {
                        // A black XOR block means the block is unchanged, so this counts unchanged
                        // blocks.
                        numBlackBlocks++;
                    }
                }
            }
            // The caller owns this Mat and must dispose it.
            return outputImage;
        }
    }
}
