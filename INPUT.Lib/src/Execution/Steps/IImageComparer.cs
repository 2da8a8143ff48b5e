/*
 * Compares images in a source directory by rect size, writing to an output directory and reporting
 * integer progress.
 */
namespace INPUT.Lib.Execution.Steps;

public interface IImageComparer
{
    Task Compare (
        int rectSize,
        DirectoryInfo sourceDirectory,
        DirectoryInfo outputDirectory,
        IProgress<int> progress);
}
