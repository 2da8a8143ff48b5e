using System;

using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Norderio.Partner.Api.Client.Evidence.Model;

namespace Norderio.Partner.Api.Client.Evidence.Model
{
    /// <summary>
    /// A Json converter for type NotesInner.
    /// </summary>
    partial class NotesInnerJsonConverter : JsonConverter<NotesInner>
    {
        /// <summary>
        /// Returns true, indicating this converter can read JSON.
        /// </summary>
        public override bool CanRead => true;

        /// <summary>
        /// Returns false, indicating this converter cannot write JSON.
        /// </summary>
        public override bool CanWrite => false;

        /// <summary>
        /// Writing is not supported; default serialization is used.
        /// </summary>
        /// <param name="writer">JSON writer</param>
        /// <param name="value">Value to write</param>
        /// <param name="serializer">JSON serializer</param>
        public override void WriteJson(JsonWriter writer, NotesInner value, JsonSerializer serializer)
        {
            // Newtonsoft never calls this while CanWrite is false; the throw only guards direct
            // calls, and default serialization handles writing.
            throw new NotSupportedException();
        }
    }
}
