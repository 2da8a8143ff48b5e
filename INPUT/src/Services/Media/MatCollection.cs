/*
 * Exposes a read-only, indexed sequence of OpenCV images whose frames are decoded only when asked
 * for. A factory picks one IMatSource for the collection: a folder of numbered PNG files, a
 * caller-supplied file list, the entries of a zip archive that match a name prefix, or the shared
 * empty source. Count, the indexer and enumeration all delegate to that source, and each access
 * decodes a new Mat. The folder and archive sources scan the disk again on every Count, so the
 * results follow changes to the files.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using OpenCvSharp;

namespace INPUT.Services.Media;

/// <summary>
///     Represents a fixed-size, read-only collection of <see cref="Mat"/> objects,
///     backed by a folder, a list of files or an archive on disk. Frames are
///     read on-demand (lazy), so large sequences don’t need to be
///     loaded in memory. <see cref="Empty"/> is a collection without frames.
/// </summary>
internal sealed class MatCollection : IReadOnlyList<Mat>
{
    /// <summary>
    /// This is the collection's only state; every member delegates to it, so the collection is
    /// exactly as lazy as its source.
    /// </summary>
    private readonly IMatSource _Source;

    public static MatCollection FromDirectory(DirectoryInfo directory)
    {
        if (directory == null)
        {
            throw new ArgumentNullException(nameof(directory));
        }

        return new MatCollection(new FolderSource(directory));
    }

    public static MatCollection FromFileList(IList<FileInfo> files)
    {
        if (files == null)
        {
            throw new ArgumentNullException(nameof(files));
        }

        return new MatCollection(new FileListSource(files));
    }

    /// <summary>
    /// An entry belongs to the collection when its full name starts with the prefix, using a
    /// case-sensitive ordinal comparison.
    /// </summary>
    public static MatCollection FromArchive(FileInfo archive, string entryNamePrefix)
    {
        ArgumentNullException.ThrowIfNull(archive      , nameof(archive));
        ArgumentNullException.ThrowIfNull(entryNamePrefix, nameof(entryNamePrefix));

        return new MatCollection(new ArchiveSource(archive, entryNamePrefix));
    }

    public MatCollection(IMatSource source)
    {
        _Source = source ?? throw new ArgumentNullException(nameof(source));
    }

    public IEnumerator<Mat> GetEnumerator()
    {
        return new MatSourceEnumerator(_Source);
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    /// <summary>
    /// Asked of the source each time, so reading it may cost a directory or archive scan.
    /// </summary>
    public int Count => _Source.Count;

    /// <summary>
    /// Decodes again on each access; the folder and archive sources return null rather than
    /// throwing when a frame is absent.
    /// </summary>
    public Mat this[int index] => _Source.Get(index);

    /// <summary>
    /// One shared instance: Count is 0 and any index throws ArgumentOutOfRangeException.
    /// </summary>
    public static MatCollection Empty { get; } = new(new EmptySource());

    private class EmptySource : IMatSource
    {
        public Mat? Get(int index)
        {
            throw new ArgumentOutOfRangeException(nameof(index));
        }

        public int Count => 0;
    }

    private class FolderSource : IMatSource
    {
        private readonly DirectoryInfo _Directory;

        public FolderSource(DirectoryInfo directory)
        {
            _Directory = directory;
        }

        /// <summary>
        /// Frames are found by file name, not by position in a listing: index 3 reads 3.png, so
        /// files are expected to be numbered from 0 upward.
        /// </summary>
        public Mat? Get(int index)
        {
            var filePath = GetFilePath(index);

            return File.Exists(filePath) ? Cv2.ImRead(filePath, ImreadModes.Color) : null;
        }

        /// <summary>
        /// Counts every .png file regardless of its name, with a fresh directory scan on each call.
        /// </summary>
        public int Count => _Directory.EnumerateFiles("*.png").Count();

        private string GetFilePath(int index)
        {
            return Path.Combine(_Directory.FullName, $"{index}.png");
        }
    }

    private sealed class ArchiveSource : IMatSource
    {
        private readonly FileInfo _ZipArchive;
        private readonly string   _EntryNamePrefix;

        public ArchiveSource(FileInfo zipArchive, string entryNamePrefix)
        {
            _ZipArchive      = zipArchive;
            _EntryNamePrefix = entryNamePrefix;
        }

        public Mat? Get(int index)
        {
            Mat? mat;

            // The archive is reopened for each frame and disposed when the call ends, so no file
            // handle outlives Get.
            using var zip   = new ZipArchive(_ZipArchive.OpenRead(), ZipArchiveMode.Read, false);
            // The index counts only matching entries, in archive order: with the prefix frames/,
            // index 2 is the third entry whose name starts with it.
            var       entry = zip.Entries.Where(x => x.FullName.StartsWith(_EntryNamePrefix, StringComparison.Ordinal)).Skip(index).FirstOrDefault();

            if (entry is null)
            {
                mat = null;
            }
            else
            {
                using var memoryStream = new MemoryStream();
                // The entry is copied into memory because ImDecode takes a byte buffer; AnyDepth
                // with AnyColor keeps the stored bit depth and channels, unlike the Color mode the
                // other sources use.
                entry.Open().CopyTo(memoryStream);
                memoryStream.Position = 0;
                mat = Cv2.ImDecode(memoryStream.ToArray(), ImreadModes.AnyDepth | ImreadModes.AnyColor);
            }

            return mat;
        }

        public int Count
        {
            get
            {
                // Opens the archive afresh, like Get, and matches entries the same way, so Count
                // and the indices agree.
                using var zip   = new ZipArchive(_ZipArchive.OpenRead(), ZipArchiveMode.Read, false);
                return zip.Entries.Count(x => x.FullName.StartsWith(_EntryNamePrefix, StringComparison.Ordinal));
            }
        }
    }

    private class FileListSource : IMatSource
    {
        private readonly IList<FileInfo> _Files;

        public FileListSource(IList<FileInfo> files)
        {
            _Files = files;
        }

        public Mat? Get(int index)
        {
            // Indexes straight into the list, so an out-of-range index throws from the list
            // instead of yielding null.
            return Cv2.ImRead(_Files[index].FullName, ImreadModes.Color);
        }

        public int Count => _Files.Count;
    }

    private class MatSourceEnumerator : IEnumerator<Mat>
    {
        private readonly IMatSource _Source;
        private          int        _Index;

        public MatSourceEnumerator(IMatSource source)
        {
            _Source = source;
            // Starts before the first frame, because IEnumerator requires MoveNext to be called
            // before Current.
            _Index  = -1;
        }

        public void Dispose()
        {
        }

        public bool MoveNext()
        {
            // Rereads Count on each step, so a source that changes during enumeration changes
            // where it stops.
            return ++_Index < _Source.Count;
        }

        public void Reset()
        {
            _Index = -1;
        }

        /// <summary>
        /// Not cached: each read of Current decodes the frame again and returns a new Mat.
        /// </summary>
        public Mat? Current => _Source.Get(_Index);

        object? IEnumerator.Current => Current;
    }

    internal interface IMatSource
    {
        /// <summary>    Gets the image at the specific frame. </summary>
        /// <param name="index">Index of the image to retrieve. </param>
        ///
        /// <returns>   The image at the specified frame. </returns>
        Mat? Get(int index);

        /// <summary>
        /// Number of frames; callers treat indices 0 to Count - 1 as valid.
        /// </summary>
        int Count { get; }
    }
}
