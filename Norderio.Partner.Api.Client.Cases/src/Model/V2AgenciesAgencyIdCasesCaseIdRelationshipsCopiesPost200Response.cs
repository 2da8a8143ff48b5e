using System;
using System.Text;
using System.Runtime.Serialization;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using FileParameter = Norderio.Partner.Api.Client.Shared.FileParameter;
using OpenAPIDateConverter = Norderio.Partner.Api.Client.Shared.OpenAPIDateConverter;

namespace Norderio.Partner.Api.Client.Cases.Model
{
    /// <summary>
    /// V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPost200Response
    /// </summary>
    [DataContract(Name = "_v2_agencies__agencyId__cases__caseId__relationships_copies_post_200_response")]
    
    public partial class V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPost200Response : IEquatable<V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPost200Response>, IValidatableObject
    {

        /// <summary>
        /// Initializes a new instance of the <see cref="V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPost200Response" /> class.
        /// Initializes a new instance of the <see cref="V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPost200Response" />.
        /// </summary>
        [JsonConstructorAttribute]
        protected V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPost200Response() { }
        /// <summary>
        /// Initializes a new instance of the <see cref="V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPost200Response" /> class.
        /// </summary>
        /// <param name="data">data.</param>
        public V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPost200Response(V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPost200ResponseData data = default)
        {
            // A null data value is kept as null; with EmitDefaultValue = false the data member is
            // then left out when serialized by the data contract serializer.
            this.Data = data;
        }

        /// <summary>
        /// Gets or Sets Data
        /// </summary>
        [DataMember(Name = "data", EmitDefaultValue = false)]
        public V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPost200ResponseData Data { get; set; }

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("class V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPost200Response {\n");
            // StringBuilder.Append(object) calls Data.ToString(), so the nested text block is
            // inlined here, and a null Data appends nothing after the label.
            sb.Append("  Data: ").Append(Data).Append("\n");
            sb.Append("}\n");
            return sb.ToString();
        }

        /// <summary>
        /// Returns the JSON string presentation of the object
        /// </summary>
        /// <returns>JSON string presentation of the object</returns>
        public virtual string ToJson()
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this, Newtonsoft.Json.Formatting.Indented);
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="input">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object input)
        {
            return this.Equals(input as V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPost200Response);
        }

        /// <summary>
        /// Returns true if V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPost200Response instances are equal
        /// </summary>
        /// <param name="input">Instance of V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPost200Response to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPost200Response input)
        {
            if (input == null)
            {
                return false;
            }
            // Two responses are equal when both Data are null or the same instance, or when
            // Data.Equals says they match; a null Data on this side only matches a null on the
            // other.
            return 
                (
                    this.Data == input.Data ||
                    (this.Data != null &&
                    this.Data.Equals(input.Data))
                );
        }

        /// <summary>
        /// Gets the hash code
        /// </summary>
        /// <returns>Hash code</returns>
        public override int GetHashCode()
        {
            HashCode hashCode = default;
            // The hash follows Data.GetHashCode, which keeps it consistent with the Equals above
            // as long as the nested type keeps its own pair consistent.
            hashCode.Add(this.Data);
            return hashCode.ToHashCode();
        }

        /// <summary>
        /// To validate all properties of the instance
        /// </summary>
        /// <param name="validationContext">Validation context</param>
        /// <returns>Validation Result</returns>
        IEnumerable<ValidationResult> IValidatableObject.Validate(ValidationContext validationContext)
        {
            // Nested Data is not validated from here; a caller wanting its checks must validate it
            // separately.
            yield break;
        }

    }
}
