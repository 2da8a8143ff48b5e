#nullable enable

using System;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Norderio.Partner.Api.Client.Evidence.Api
{
    public class Block
    {
        public int Index { get; }
        public long Size { get; }
        public long Start { get; }

        public Block(int index, long size, long start)
        {
            this.Index = index;
            this.Size = size;
            this.Start = start;
        }

        public string GetXFileBlockHeader()
        {
            var fileBlock = new FileBlock(this.Index, this.Size);
            var json = JsonSerializer.Serialize(fileBlock);
            return System.Convert.ToBase64String(Encoding.UTF8.GetBytes(json));
        }

        private record FileBlock(
            [property: JsonPropertyName("index")] int Index,
            [property: JsonPropertyName("size")] long Size);
    }
}
