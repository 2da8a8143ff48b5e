/*
 * Splits a byte length into consecutive blocks of at most 5 MiB, each carrying its index, size and
 * starting offset; the FileInfo overload checks for null and forwards the file's length.
 */
namespace Norderio.Partner.Api.Client.Evidence.Api;

public static class FileInfoExtensions
{
    private const long BlockSize = 5 * 1024 * 1024;

    public static IEnumerable<Block> GetBlocks(this FileInfo fileInfo )
    {
        if( fileInfo is null ) throw new ArgumentNullException( nameof( fileInfo ) );

        return GetBlocks( fileInfo.Length );
    }

    internal static IEnumerable<Block> GetBlocks( long length )
    {
        long offset = 0;

        var index = 0;

        // A length of zero or less yields no blocks; 12 MiB yields 5, 5 and 2 MiB at offsets 0, 5
        // and 10 MiB.
        while( length > 0 )
        {
            var bytesToRead = Math.Min( length, BlockSize );

            yield return new Block( index++, bytesToRead, offset );

            offset += bytesToRead;
            length -= bytesToRead;
        }
    }
}
