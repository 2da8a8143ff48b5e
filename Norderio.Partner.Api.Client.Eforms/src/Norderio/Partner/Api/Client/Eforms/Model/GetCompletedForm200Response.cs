using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using Newtonsoft.Json;
namespace Norderio.Partner.Api.Client.Eforms.Model
{
    /// <summary>
    /// Model containing a picture, evidence metadata and parent evidence metadata of a completed form.
    /// </summary>
    [DataContract(Name = "GetCompletedForm_200_response")]
    public class GetCompletedForm200Response : IEquatable<GetCompletedForm200Response>, IValidatableObject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GetCompletedForm200Response" /> class.
        /// </summary>
        [JsonConstructorAttribute]
        protected GetCompletedForm200Response() { }
        /// <summary>
        /// Initializes a new instance of the <see cref="GetCompletedForm200Response" /> class.
        /// </summary>
        /// <param name="picture">picture.</param>
        /// <param name="evidenceMetadata">evidenceMetadata.</param>
        /// <param name="parentEvidenceMetadata">parentEvidenceMetadata.</param>
        public GetCompletedForm200Response(Picture picture = default, EvidenceMetadata evidenceMetadata = default, EvidenceMetadata parentEvidenceMetadata = default)
        {
            // All three parts are optional and may stay null. Null parts are left out of the JSON
            // written by ToJson.
            this.Picture = picture;
            this.EvidenceMetadata = evidenceMetadata;
            ParentEvidenceMetadata = parentEvidenceMetadata;
        }

        /// <summary>
        /// Gets or Sets Picture
        /// </summary>
        [DataMember(Name = "picture", EmitDefaultValue = false)]
        public Picture Picture { get; set; }

        /// <summary>
        /// Gets or Sets EvidenceMetadata
        /// </summary>
        [DataMember(Name = "evidenceMetadata", EmitDefaultValue = false)]
        public EvidenceMetadata EvidenceMetadata { get; set; }

        /// <summary>
        /// Gets or Sets ParentEvidenceMetadata
        /// </summary>
        [DataMember(Name = "parentEvidenceMetadata", EmitDefaultValue = false)]
        public EvidenceMetadata ParentEvidenceMetadata { get; set; }

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("class GetCompletedForm200Response {\n");
            // Nested objects append their own multi-line ToString, so their blocks appear indented
            // under these labels. A null part prints as an empty value.
            sb.Append("  Picture: ").Append(Picture).Append("\n");
            sb.Append("  EvidenceMetadata: ").Append(EvidenceMetadata).Append("\n");
            sb.Append("  ParentEvidenceMetadata: ").Append(ParentEvidenceMetadata).Append("\n");
            sb.Append("}\n");
            return sb.ToString();
        }

        /// <summary>
        /// Returns the JSON string presentation of the object
        /// </summary>
        /// <returns>JSON string presentation of the object</returns>
        public virtual string ToJson()
        {
            // Nested objects serialize with their own DataMember names. A null part, or a nested
            // member at its default value, is omitted.
            return JsonConvert.SerializeObject(this, Formatting.Indented);
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="input">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object input)
        {
            // Any object that is not a GetCompletedForm200Response, including null, compares
            // unequal.
            return this.Equals(input as GetCompletedForm200Response);
        }

        /// <summary>
        /// Returns true if GetCompletedForm200Response instances are equal
        /// </summary>
        /// <param name="input">Instance of GetCompletedForm200Response to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(GetCompletedForm200Response input)
        {
            if (input == null)
                return false;

            // Each part is compared by value through its own Equals method. Two responses with the
            // same nested values but separate instances are equal. The evidence metadata and the
            // parent metadata are compared position by position, so swapping them makes two
            // responses unequal.
            return
                (
                    this.Picture == input.Picture
                    ||
                    (this.Picture != null &&
                    this.Picture.Equals(input.Picture))
                ) &&
                (
                    this.EvidenceMetadata == input.EvidenceMetadata
                    ||
                    (this.EvidenceMetadata != null &&
                    this.EvidenceMetadata.Equals(input.EvidenceMetadata))
                ) &&
                (
                    ParentEvidenceMetadata == input.ParentEvidenceMetadata
                    ||
                    (ParentEvidenceMetadata != null &&
                    ParentEvidenceMetadata.Equals(input.ParentEvidenceMetadata))
                );
        }

        /// <summary>
        /// To validate all properties of the instance
        /// </summary>
        /// <param name="validationContext">Validation context</param>
        /// <returns>Validation Result</returns>
        IEnumerable<ValidationResult> IValidatableObject.Validate(ValidationContext validationContext)
        {
            // No constraints are declared here, and nested parts are not validated from this
            // method.
            yield break;
        }
    }

}
