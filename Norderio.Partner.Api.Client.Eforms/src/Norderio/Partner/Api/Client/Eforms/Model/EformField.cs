using System.Runtime.Serialization;
using Newtonsoft.Json;
namespace Norderio.Partner.Api.Client.Eforms.Model
{
    /// <summary>
    /// One field of a completed eForm.
    /// </summary>
    [DataContract(Name = "eformField")]
    public class EformField
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="EformField" /> class.
        /// </summary>
        [JsonConstructorAttribute]
        protected EformField() { }
        /// <summary>
        /// Initializes a new instance of the <see cref="EformField" /> class.
        /// </summary>
        /// <param name="fieldType">Kind of the field.</param>
        public EformField(FieldType? fieldType = default)
        {
            FieldType = fieldType;
        }

        /// <summary>
        /// Kind of the field.
        /// </summary>
        [DataMember(Name = "fieldType", EmitDefaultValue = false)]
        public FieldType? FieldType { get; set; }
    }
}
