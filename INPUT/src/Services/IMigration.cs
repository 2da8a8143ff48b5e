/*
 * Versioned migration step run asynchronously on an item; T is contravariant.
 */
using System.IO.Compression;
using System.Threading.Tasks;

namespace INPUT.Services;

public interface IMigration<in T>
{
    int Version { get; }
    Task Run(T item);
}
