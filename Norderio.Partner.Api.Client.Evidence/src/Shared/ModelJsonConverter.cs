using System;
using System.Text.Json;

namespace Norderio.Partner.Api.Client.Shared
{
    /// <summary>
    /// A System.Text.Json converter for a model that carries Newtonsoft.Json attributes: the value is read and
    /// written through Newtonsoft.Json, so both serializers give the same JSON.
    /// </summary>
    internal class ModelJsonConverter<T> : System.Text.Json.Serialization.JsonConverter<T>
    {
        public override T Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            using var document = JsonDocument.ParseValue(ref reader);
            return Newtonsoft.Json.JsonConvert.DeserializeObject<T>(document.RootElement.GetRawText());
        }

        public override void Write(Utf8JsonWriter writer, T value, JsonSerializerOptions options)
        {
            writer.WriteRawValue(Newtonsoft.Json.JsonConvert.SerializeObject(value));
        }
    }
}
