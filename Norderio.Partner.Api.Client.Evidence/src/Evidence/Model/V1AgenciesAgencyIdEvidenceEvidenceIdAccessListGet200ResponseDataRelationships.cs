using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.ComponentModel.DataAnnotations;
using Norderio.Partner.Api.Client.Evidence.Model;
using FileParameter = Norderio.Partner.Api.Client.Shared.FileParameter;
using OpenAPIDateConverter = Norderio.Partner.Api.Client.Shared.OpenAPIDateConverter;

namespace Norderio.Partner.Api.Client.Evidence.Model
{
    /// <summary>
    /// V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200ResponseDataRelationships
    /// </summary>
    [DataContract(Name = "_v1_agencies__agencyId__evidence__evidenceId__access_list_get_200_response_data_relationships")]
    public partial class V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200ResponseDataRelationships : IEquatable<V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200ResponseDataRelationships>, IValidatableObject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200ResponseDataRelationships" /> class.
        /// </summary>
        [JsonConstructorAttribute]
        protected V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200ResponseDataRelationships() { }
        /// <summary>
        /// Initializes a new instance of the <see cref="V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200ResponseDataRelationships" /> class.
        /// </summary>
        /// <param name="members">members.</param>
        /// <param name="caseMembers">caseMembers.</param>
        public V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200ResponseDataRelationships(List<V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200ResponseDataRelationshipsMembersInner> members = default(List<V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200ResponseDataRelationshipsMembersInner>), List<V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200ResponseDataRelationshipsMembersInner> caseMembers = default(List<V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200ResponseDataRelationshipsMembersInner>))
        {
            // The lists are stored as passed, not copied, so later changes to the caller's list
            // show up in this object and in its equality.
            this.Members = members;
            this.CaseMembers = caseMembers;
        }

        /// <summary>
        /// Gets or Sets Members
        /// </summary>
        [DataMember(Name = "members", EmitDefaultValue = false)]
        public List<V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200ResponseDataRelationshipsMembersInner> Members { get; set; }

        /// <summary>
        /// Gets or Sets CaseMembers
        /// </summary>
        [DataMember(Name = "caseMembers", EmitDefaultValue = false)]
        public List<V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200ResponseDataRelationshipsMembersInner> CaseMembers { get; set; }

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("class V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200ResponseDataRelationships {\n");
            // Appending a List prints its type name rather than its elements, so this output does
            // not show who is in either list.
            sb.Append("  Members: ").Append(Members).Append("\n");
            sb.Append("  CaseMembers: ").Append(CaseMembers).Append("\n");
            sb.Append("}\n");
            return sb.ToString();
        }
  
        /// <summary>
        /// Returns the JSON string presentation of the object
        /// </summary>
        /// <returns>JSON string presentation of the object</returns>
        public virtual string ToJson()
        {
            // With EmitDefaultValue = false, a null Members or CaseMembers is left out of the
            // JSON, while an empty list is still written as an empty array.
            return Newtonsoft.Json.JsonConvert.SerializeObject(this, Newtonsoft.Json.Formatting.Indented);
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="input">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object input)
        {
            return this.Equals(input as V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200ResponseDataRelationships);
        }

        /// <summary>
        /// Returns true if V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200ResponseDataRelationships instances are equal
        /// </summary>
        /// <param name="input">Instance of V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200ResponseDataRelationships to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200ResponseDataRelationships input)
        {
            if (input == null)
                return false;

            // Lists are equal when they are the same reference, both null, or hold equal elements
            // in the same order; the same members in a different order compare unequal, and a null
            // list never equals an empty one.
            return 
                (
                    this.Members == input.Members
                    ||
                    (this.Members != null &&
                    input.Members != null &&
                    this.Members.SequenceEqual(input.Members))
                ) && 
                (
                    this.CaseMembers == input.CaseMembers
                    ||
                    (this.CaseMembers != null &&
                    input.CaseMembers != null &&
                    this.CaseMembers.SequenceEqual(input.CaseMembers))
                );
        }

        /// <summary>
        /// Gets the hash code
        /// </summary>
        /// <returns>Hash code</returns>
        public override int GetHashCode()
        {
            unchecked // Overflow is fine, just wrap
            {
                HashCode hashCode = new();
                // The lists' items are added in order, not the list objects, so two instances that
                // Equals reports equal through SequenceEqual on separate lists hash alike.
                if (this.Members != null)
                    foreach (var item in this.Members)
                        hashCode.Add(item);
                if (this.CaseMembers != null)
                    foreach (var item in this.CaseMembers)
                        hashCode.Add(item);
                return hashCode.ToHashCode();
            }
        }

        /// <summary>
        /// To validate all properties of the instance
        /// </summary>
        /// <param name="validationContext">Validation context</param>
        /// <returns>Validation Result</returns>
        IEnumerable<System.ComponentModel.DataAnnotations.ValidationResult> IValidatableObject.Validate(ValidationContext validationContext)
        {
            // No rule is enforced, so validation always succeeds even when both lists are null.
            yield break;
        }
    }

}
