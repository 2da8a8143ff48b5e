using System.Security.Cryptography;
using INPUT.ViewModels.Workflows;

namespace INPUT.Tests;

/// <summary>
/// What the history report prints as a file's "hash": each input and output file reference of a run records the file's
/// own SHA-256 and MD5 (no chain links one run's hash to another's).
/// </summary>
public class WorkflowHistoryHashJobTests
{
    [Fact]
    public async Task FileReferenceRecordsTheFilesSha256AndMd5()
    {
        var path = Path.GetTempFileName();
        byte[] bytes = [1, 2, 3, 4, 5];
        await File.WriteAllBytesAsync(path, bytes);
        var reference = new HistoryFileRef(path);

        await reference.CalculateHashes(CancellationToken.None);

        Assert.Equal(Convert.ToHexString(SHA256.HashData(bytes)), reference.FileHash, ignoreCase: true);
        Assert.Equal(Convert.ToHexString(MD5.HashData(bytes)), reference.Md5FileHash, ignoreCase: true);
        File.Delete(path);
    }
}
