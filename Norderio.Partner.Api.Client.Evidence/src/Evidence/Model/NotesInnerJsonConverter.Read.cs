using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Norderio.Partner.Api.Client.Evidence.Model
{
    partial class NotesInnerJsonConverter
    {
        /// <summary>
        /// Reads a note from its "textNote" member.
        /// </summary>
        public override NotesInner ReadJson(JsonReader reader, Type objectType, NotesInner existingValue, bool hasExistingValue, JsonSerializer serializer)
        {
            // A JSON null yields a null note instead of reaching JObject.Load, which expects an
            // object.
            if (reader.TokenType == JsonToken.Null) return null;
            var json = JObject.Load(reader);
            // A missing "textNote" member gives a note built with null.
            return new NotesInner(json["textNote"]?.ToObject<NotesInnerTextNote>(serializer));
        }
    }
}
