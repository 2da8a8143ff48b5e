/*
 * Newtonsoft converter for the anyOf wrapper. Reading loads the current JSON object, compacts it
 * to a string and passes it to FromJson, while writing inserts the ToJson output as raw JSON.
 * CanConvert returns false, so the converter acts only where the wrapper's JsonConverter attribute
 * selects it.
 */
namespace Norderio.Partner.Api.Client.Users.Model
{
    public class GetUser200ResponseIncludedInnerJsonConverter : Newtonsoft.Json.JsonConverter
    {
        public override void WriteJson(Newtonsoft.Json.JsonWriter writer, object value, Newtonsoft.Json.JsonSerializer serializer)
        {
            if (writer == null)
            {
                throw new System.ArgumentNullException(nameof(writer));
            }
            // Calls ToJson by reflection on the value and writes the returned string unchanged as
            // raw JSON.
            writer.WriteRawValue((string)typeof(GetUser200ResponseIncludedInner).GetMethod("ToJson").Invoke(value, null));
        }
        public override object ReadJson(Newtonsoft.Json.JsonReader reader, System.Type objectType, object existingValue, Newtonsoft.Json.JsonSerializer serializer)
        {
            if (reader == null)
            {
                throw new System.ArgumentNullException(nameof(reader));
            }
            if (reader.TokenType != Newtonsoft.Json.JsonToken.Null)
            {
                // JObject.Load expects the reader to be positioned at an object token; a JSON null
                // instead returns null below.
                return GetUser200ResponseIncludedInner.FromJson(Newtonsoft.Json.Linq.JObject.Load(reader).ToString(Newtonsoft.Json.Formatting.None));
            }
            return null;
        }
        public override bool CanConvert(System.Type objectType)
        {
            return false;
        }
    }
}
