using System;
using System.Linq;
using System.Text;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;
using System.Collections.Generic;
using Norderio.Partner.Api.Client.Shared;

namespace Norderio.Partner.Api.Client.Cases.Model
{
    /// <summary>
    /// Holds the "attributes" object of the patch payload. This type adds no identifier or type
    /// field of its own.
    /// </summary>
    [DataContract(Name = "_v2_agencies__agencyId__cases__caseId__relationships_copies_patch_request_data")]
    public class V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPatchRequestData : IEquatable<V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPatchRequestData>, IValidatableObject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPatchRequestData" /> class.
        /// </summary>
        [JsonConstructorAttribute]
        protected V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPatchRequestData() { }
        /// <summary>
        /// Initializes a new instance of the <see cref="V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPatchRequestData" /> class.
        /// </summary>
        /// <param name="attributes">attributes.</param>
        public V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPatchRequestData(V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPatchRequestDataAttributes attributes = default(V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPatchRequestDataAttributes))
        {
            // When attributes is omitted, Attributes stays null and "attributes" is left out of
            // the JSON.
            Attributes = attributes;
        }

        /// <summary>
        /// Gets or Sets Attributes
        /// </summary>
        [DataMember(Name = "attributes", EmitDefaultValue = false)]
        public V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPatchRequestDataAttributes Attributes { get; set; }

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            // Attributes is appended through its own ToString. A null value appends nothing, so
            // the segment appears with an empty value.
            var stringBuilder = new StringBuilder();
            stringBuilder.Append(jg.ard(25161));
            stringBuilder.Append(jg.ard(25235)).Append(Attributes).Append(jg.ard(25312));
            stringBuilder.Append(jg.ard(25314));
            return stringBuilder.ToString();
        }

        /// <summary>
        /// Returns the JSON string presentation of the object
        /// </summary>
        /// <returns>JSON string presentation of the object</returns>
        public virtual string ToJson()
        {
            // The output is indented. Only the attributes member is written, and only when it is
            // not null.
            return Newtonsoft.Json.JsonConvert.SerializeObject(this, Newtonsoft.Json.Formatting.Indented);
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="input">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object input)
        {
            return this.Equals(input as V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPatchRequestData);
        }

        /// <summary>
        /// Returns true if V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPatchRequestData instances are equal
        /// </summary>
        /// <param name="input">Instance of V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPatchRequestData to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPatchRequestData input)
        {
            // Rejecting null first means the comparison below can read input.Attributes without a
            // null check.
            if (input == null)
            {
                return false;
            }
            // Two null Attributes count as equal. A null on one side only fails, because the
            // Equals call is reached only when this instance's value is non-null.
            return
                ReferenceEquals(Attributes, input.Attributes) ||
                (Attributes != null &&
                Attributes.Equals(input.Attributes));
        }

        /// <summary>
        /// Gets the hash code
        /// </summary>
        /// <returns>Hash code</returns>
        public override int GetHashCode()
        {
            // Hashing only Attributes matches Equals, which also compares only that member. If the
            // member list changes, both methods must change together.
            var hashCode = default(HashCode);
            hashCode.Add(Attributes);
            return hashCode.ToHashCode();
        }

        /// <summary>
        /// To validate all properties of the instance
        /// </summary>
        /// <param name="validationContext">Validation context</param>
        /// <returns>Validation Result</returns>
        IEnumerable<ValidationResult> System.ComponentModel.DataAnnotations.IValidatableObject.Validate(ValidationContext validationContext)
        {
            // Always returns no results. Checks on the content of the copies update are not made
            // here.
            yield break;
        }
    }
}
