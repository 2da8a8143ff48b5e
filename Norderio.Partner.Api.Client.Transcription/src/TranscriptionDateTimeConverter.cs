using System;
using System.Globalization;
using Newtonsoft.Json;

namespace Norderio.Partner.Api.Client.Transcription.Api
{
    /// <summary>
    /// Reads the dates of transcription responses, which come as ISO 8601 text or as Unix time in
    /// seconds, as UTC; writes them as ISO 8601 UTC text.
    /// </summary>
    public class TranscriptionDateTimeConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(DateTime) || objectType == typeof(DateTime?);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            switch (reader.TokenType)
            {
                case JsonToken.Null:
                    // A null read into a non-nullable DateTime yields DateTime.MinValue instead of
                    // throwing.
                    return objectType == typeof(DateTime?) ? null : default(DateTime);
                case JsonToken.Date:
                    // ToUniversalTime treats a value of kind Unspecified as local time.
                    return ((DateTime)reader.Value).ToUniversalTime();
                case JsonToken.Integer:
                case JsonToken.Float:
                    // Fractional seconds are kept, so 1.5 gives one and a half seconds after the
                    // epoch, of kind Utc.
                    return DateTime.UnixEpoch.AddSeconds(Convert.ToDouble(reader.Value, CultureInfo.InvariantCulture));
                case JsonToken.String:
                    // Text with no offset is taken as UTC, and text with an offset is shifted to
                    // UTC.
                    return DateTime.Parse((string)reader.Value, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal);
                default:
                    throw new JsonSerializationException($"Unexpected token {reader.TokenType} when reading a transcription date.");
            }
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            // "fff" keeps milliseconds and drops finer ticks. K writes "Z" because the value is
            // UTC by this point.
            writer.WriteValue(((DateTime)value).ToUniversalTime().ToString("yyyy-MM-dd'T'HH:mm:ss.fffK", CultureInfo.InvariantCulture));
        }
    }
}
