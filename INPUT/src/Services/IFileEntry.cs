/*
 * One named part of a composite zip file, saved and loaded through a serializer. Load returns an
 * object that may be null and receives a LoadResult.
 */
using System.IO.Compression;
using System.Threading.Tasks;
using INPUT.Lib.Utilities;

namespace INPUT.Services
{
    public interface IFileEntry
    {
        string Name { get; }
        Task<object?> Load(ZipArchive archive, ISerializer serializer, LoadResult result);
        Task Save(ZipArchive archive, object data, ISerializer serializer);
    }
}
