/*
 * Holds a file path with its SHA-256 and MD5 hashes and optional output node data, serialized by
 * Newtonsoft.Json under fixed names; both hashes stay empty until CalculateHashes runs.
 */
#region

using System.IO;
using System.Threading;
using System.Threading.Tasks;
using INPUT.Lib.Extensions;
using INPUT.Lib.NodeData;
using Newtonsoft.Json;

#endregion

namespace INPUT.ViewModels.Workflows
{
    public record HistoryFileRef(string FilePath)
    {
        [JsonProperty("FilePath")]
        public string FilePath { get; init; } = FilePath;

        [JsonProperty("FileHash")]
        public string FileHash { get; private set; } = string.Empty;

        [JsonProperty("Md5FileHash")]
        public string Md5FileHash { get; private set; } = string.Empty;

        [JsonProperty("OutputNodeData")]
        public INodeData? OutputNodeData { get; init; }

        /// <summary>
        /// Overwrites both hashes in place from the file at FilePath, so copies made earlier with a
        /// with-expression keep their old hashes.
        /// </summary>
        public async ValueTask CalculateHashes(CancellationToken token)
        {
            var hashes = await new FileInfo(FilePath).CalculateHashes(token).ConfigureAwait(false);
            FileHash = hashes.Sha256;
            Md5FileHash = hashes.Md5;
        }
    }
}
