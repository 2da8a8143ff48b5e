using System;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Norderio.Partner.Api.Client.Shared;

namespace Norderio.Partner.Api.Client.Evidence.Model
{
    /// <summary>
    /// The media type of an attached file: one of <see cref="MediaTypeVideo" /> or <see cref="MediaTypeOther" />.
    /// </summary>
    [JsonConverter(typeof(AttachFileRequestMediaTypeJsonConverter))]
    [DataContract(Name = "AttachFile_request_mediaType")]
    public partial class AttachFileRequestMediaType : AbstractOpenAPISchema
    {
        private object _actualInstance;

        /// <summary>
        /// Initializes a new instance of the <see cref="AttachFileRequestMediaType" /> class with a <see cref="MediaTypeVideo" />.
        /// </summary>
        public AttachFileRequestMediaType(MediaTypeVideo actualInstance)
        {
            this.IsNullable = false;
            this.SchemaType = "oneOf";
            this.ActualInstance = actualInstance ?? throw new ArgumentException("Invalid instance found. Must be not null");
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AttachFileRequestMediaType" /> class with a <see cref="MediaTypeOther" />.
        /// </summary>
        public AttachFileRequestMediaType(MediaTypeOther actualInstance)
        {
            this.IsNullable = false;
            this.SchemaType = "oneOf";
            this.ActualInstance = actualInstance ?? throw new ArgumentException("Invalid instance found. Must be not null");
        }

        /// <summary>
        /// Gets or Sets ActualInstance
        /// </summary>
        public override object ActualInstance
        {
            get => _actualInstance;
            set
            {
                if (value is MediaTypeVideo || value is MediaTypeOther)
                    _actualInstance = value;
                else
                    throw new ArgumentException("Invalid instance found. Must be the following types: MediaTypeOther, MediaTypeVideo");
            }
        }

        /// <summary>
        /// Returns the JSON string presentation of the object
        /// </summary>
        public override string ToJson() => JsonConvert.SerializeObject(this.ActualInstance, AbstractOpenAPISchema.SerializerSettings);
    }

    /// <summary>
    /// Writes the actual instance of an <see cref="AttachFileRequestMediaType" /> and reads it back by its "video" or "other" member.
    /// </summary>
    public class AttachFileRequestMediaTypeJsonConverter : JsonConverter<AttachFileRequestMediaType>
    {
        /// <inheritdoc />
        public override void WriteJson(JsonWriter writer, AttachFileRequestMediaType value, JsonSerializer serializer)
        {
            serializer.Serialize(writer, value?.ActualInstance);
        }

        /// <inheritdoc />
        public override AttachFileRequestMediaType ReadJson(JsonReader reader, Type objectType, AttachFileRequestMediaType existingValue, bool hasExistingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Null) return null;
            var json = JObject.Load(reader);
            return json.ContainsKey("video")
                ? new AttachFileRequestMediaType(json.ToObject<MediaTypeVideo>(serializer))
                : new AttachFileRequestMediaType(json.ToObject<MediaTypeOther>(serializer));
        }
    }
}
