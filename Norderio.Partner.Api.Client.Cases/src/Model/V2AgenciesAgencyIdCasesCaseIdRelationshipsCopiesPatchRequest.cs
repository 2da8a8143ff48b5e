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
    /// Top-level body of the copies update request. The payload sits one level down under "data"
    /// and is not placed at the root.
    /// </summary>
    [DataContract(Name = "_v2_agencies__agencyId__cases__caseId__relationships_copies_patch_request")]
    public class V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPatchRequest : IEquatable<V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPatchRequest>, IValidatableObject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPatchRequest" /> class.
        /// </summary>
        [JsonConstructorAttribute]
        protected V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPatchRequest() { }
        /// <summary>
        /// Initializes a new instance of the <see cref="V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPatchRequest" /> class.
        /// </summary>
        /// <param name="data">data.</param>
        public V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPatchRequest(V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPatchRequestData data = default(V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPatchRequestData))
        {
            // Passing no argument leaves Data null, and ToJson then writes an empty object "{}"
            // because the member is skipped when null.
            Data = data;
        }

        /// <summary>
        /// Gets or Sets Data
        /// </summary>
        [DataMember(Name = "data", EmitDefaultValue = false)]
        public V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPatchRequestData Data { get; set; }

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            // Data is appended through its own ToString, so the nested object's text appears
            // inline within this one.
            var stringBuilder = new StringBuilder();
            stringBuilder.Append(jg.ard(25149));
            stringBuilder.Append(jg.ard(25211)).Append(Data).Append(jg.ard(25154));
            stringBuilder.Append(jg.ard(25164));
            return stringBuilder.ToString();
        }

        /// <summary>
        /// Returns the JSON string presentation of the object
        /// </summary>
        /// <returns>JSON string presentation of the object</returns>
        public virtual string ToJson()
        {
            // The nested Data and Attributes objects are serialized recursively with the same
            // DataMember rules, giving {"data": {"attributes": ...}}.
            return Newtonsoft.Json.JsonConvert.SerializeObject(this, Newtonsoft.Json.Formatting.Indented);
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="input">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object input)
        {
            return this.Equals(input as V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPatchRequest);
        }

        /// <summary>
        /// Returns true if V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPatchRequest instances are equal
        /// </summary>
        /// <param name="input">Instance of V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPatchRequest to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPatchRequest input)
        {
            // A null argument is never equal, which matches the overload that takes object.
            if (input == null)
            {
                return false;
            }
            // ReferenceEquals covers both nulls and the same instance. Otherwise the comparison
            // passes to Data's own Equals, which compares field by field.
            return
                ReferenceEquals(Data, input.Data) ||
                (Data != null &&
                Data.Equals(input.Data));
        }

        /// <summary>
        /// Gets the hash code
        /// </summary>
        /// <returns>Hash code</returns>
        public override int GetHashCode()
        {
            // HashCode.Add uses Data's GetHashCode, and a null Data adds zero. Two requests with
            // equal Data therefore produce the same hash, provided Data hashes consistently with
            // its Equals.
            var hashCode = default(HashCode);
            hashCode.Add(Data);
            return hashCode.ToHashCode();
        }

        /// <summary>
        /// To validate all properties of the instance
        /// </summary>
        /// <param name="validationContext">Validation context</param>
        /// <returns>Validation Result</returns>
        IEnumerable<ValidationResult> System.ComponentModel.DataAnnotations.IValidatableObject.Validate(ValidationContext validationContext)
        {
            // No constraints are checked here, and the nested Data is not validated from this
            // method.
            yield break;
        }
    }
}
