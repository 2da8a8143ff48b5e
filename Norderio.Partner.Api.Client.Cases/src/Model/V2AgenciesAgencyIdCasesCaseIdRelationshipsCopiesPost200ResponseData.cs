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
    /// V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPost200ResponseData
    /// </summary>
    [DataContract(Name = "_v2_agencies__agencyId__cases__caseId__relationships_copies_post_200_response_data")]
    
    public partial class V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPost200ResponseData : IEquatable<V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPost200ResponseData>, IValidatableObject
    {

        /// <summary>
        /// Initializes a new instance of the <see cref="V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPost200ResponseData" /> class.
        /// Initializes a new instance of the <see cref="V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPost200ResponseData" />.
        /// </summary>
        [JsonConstructorAttribute]
        protected V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPost200ResponseData() { }
        /// <summary>
        /// Initializes a new instance of the <see cref="V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPost200ResponseData" /> class.
        /// </summary>
        /// <param name="subsetValidation">subsetValidation.</param>
        public V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPost200ResponseData(V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPost200ResponseDataSubsetValidation subsetValidation = default)
        {
            // Holding only the validation result, this object is the whole payload under data; a
            // null result stays null and is omitted by the data contract serializer.
            this.SubsetValidation = subsetValidation;
        }

        /// <summary>
        /// Gets or Sets SubsetValidation
        /// </summary>
        [DataMember(Name = "subsetValidation", EmitDefaultValue = false)]
        public V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPost200ResponseDataSubsetValidation SubsetValidation { get; set; }

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("class V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPost200ResponseData {\n");
            // The nested validation object's ToString output is inlined under this label; if it is
            // null only the label and a newline appear.
            sb.Append("  SubsetValidation: ").Append(SubsetValidation).Append("\n");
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
            return this.Equals(input as V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPost200ResponseData);
        }

        /// <summary>
        /// Returns true if V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPost200ResponseData instances are equal
        /// </summary>
        /// <param name="input">Instance of V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPost200ResponseData to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPost200ResponseData input)
        {
            if (input == null)
            {
                return false;
            }
            // Reference equality covers both-null; otherwise equality is delegated to the nested
            // type, so a null here never equals a non-null value on the other side.
            return 
                (
                    this.SubsetValidation == input.SubsetValidation ||
                    (this.SubsetValidation != null &&
                    this.SubsetValidation.Equals(input.SubsetValidation))
                );
        }

        /// <summary>
        /// Gets the hash code
        /// </summary>
        /// <returns>Hash code</returns>
        public override int GetHashCode()
        {
            HashCode hashCode = default;
            // Hashing the nested object keeps equal instances on equal hashes only while the
            // nested type overrides GetHashCode to match its Equals.
            hashCode.Add(this.SubsetValidation);
            return hashCode.ToHashCode();
        }

        /// <summary>
        /// To validate all properties of the instance
        /// </summary>
        /// <param name="validationContext">Validation context</param>
        /// <returns>Validation Result</returns>
        IEnumerable<ValidationResult> IValidatableObject.Validate(ValidationContext validationContext)
        {
            // Validation yields no results and does not descend into the subset validation object.
            yield break;
        }
    }
}
