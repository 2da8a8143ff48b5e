using System.Linq;
using System.Net.Mime;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.ComponentModel.DataAnnotations;
using FileParameter = Norderio.Partner.Api.Client.Shared.FileParameter;
using OpenAPIDateConverter = Norderio.Partner.Api.Client.Shared.OpenAPIDateConverter;

namespace Norderio.Partner.Api.Client.Eforms.Model
{
    /// <summary>
    /// Defines FieldType
    /// </summary>
    [JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
    public enum FieldType
    {
        /// <summary>
        /// A section header, not an input.
        /// </summary>
        [System.Runtime.Serialization.EnumMember(Value = "header")]
        Header = 1,
        /// <summary>
        /// A non-editable text block.
        /// </summary>
        [System.Runtime.Serialization.EnumMember(Value = "text")]
        Text = 2,
        /// <summary>
        /// A text field to gather input from the officer.
        /// </summary>
        [System.Runtime.Serialization.EnumMember(Value = "textInput")]
        TextInput = 3,
        /// <summary>
        /// A field that will collect a signature from the officer.
        /// </summary>
        [System.Runtime.Serialization.EnumMember(Value = "dateSignature")]
        DateSignature = 4
    }
}
