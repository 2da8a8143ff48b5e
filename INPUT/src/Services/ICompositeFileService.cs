/*
 * Contract for a versioned zip-based file format. Registered entries save and load their parts of
 * an object through a ZipArchive, and migrations that each carry a version can be added alongside
 * CurrentVersion.
 */
using System.IO;
using System.IO.Compression;
using System.Threading.Tasks;
using INPUT.Lib.Utilities;
using MaterialDesignThemes.Wpf;

namespace INPUT.Services
{
    public interface ICompositeFileService
    {
        int CurrentVersion { get; }

        /// <summary>
        /// Optional metadata is passed as string key-value pairs, and the call returns a bool.
        /// </summary>
        Task<bool> SaveAsync(object data, ZipArchive archive, System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<string, string>>? additionalMetadata = null);

        Task<LoadResult> LoadAsync(FileInfo file);
        void AddMigration(IMigration<FileInfo> migration);
        void AddEntry(IFileEntry fileEntry);
    }
}
