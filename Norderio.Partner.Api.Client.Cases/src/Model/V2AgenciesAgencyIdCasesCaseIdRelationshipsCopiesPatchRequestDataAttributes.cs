using System;
using System.Text;
using System.Linq;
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
    /// V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPatchRequestDataAttributes
    /// </summary>
    [DataContract(Name = "_v2_agencies__agencyId__cases__caseId__relationships_copies_patch_request_data_attributes")]
    
    public partial class V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPatchRequestDataAttributes : IEquatable<V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPatchRequestDataAttributes>, IValidatableObject
    {

        /// <summary>
        /// Initializes a new instance of the <see cref="V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPatchRequestDataAttributes" /> class.
        /// Initializes a new instance of the <see cref="V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPatchRequestDataAttributes" />.
        /// </summary>
        [JsonConstructorAttribute]
        protected V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPatchRequestDataAttributes() { }
        /// <summary>
        /// Initializes a new instance of the <see cref="V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPatchRequestDataAttributes" /> class.
        /// </summary>
        /// <param name="evidenceIds">evidenceIds.</param>
        /// <param name="targetPartnerId">The identifier for the partner that would receive the new relationships.</param>
        /// <param name="sharerId">The identifier for the partner that is sharing the relationships.</param>
        public V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPatchRequestDataAttributes(List<string> evidenceIds = default, Guid targetPartnerId = default, Guid sharerId = default)
        {
            // The list is stored as given, not copied, so later changes to the caller's list show
            // up in this object and in its hash code.
            this.EvidenceIds = evidenceIds;
            // A Guid left at its default is all zeros, and EmitDefaultValue = false on the
            // property means the data contract serializer omits it rather than sending it.
            this.TargetPartnerId = targetPartnerId;
            this.SharerId = sharerId;
        }

        /// <summary>
        /// Gets or Sets EvidenceIds
        /// </summary>
        [DataMember(Name = "evidenceIds", EmitDefaultValue = false)]
        public List<string> EvidenceIds { get; set; }

        /// <summary>
        /// The identifier for the partner that would receive the new relationships
        /// </summary>
        /// <value>The identifier for the partner that would receive the new relationships</value>
        [DataMember(Name = "targetPartnerId", EmitDefaultValue = false)]
        public Guid TargetPartnerId { get; set; }

        /// <summary>
        /// The identifier for the partner that is sharing the relationships
        /// </summary>
        /// <value>The identifier for the partner that is sharing the relationships</value>
        [DataMember(Name = "sharerId", EmitDefaultValue = false)]
        public Guid SharerId { get; set; }

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("class V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPatchRequestDataAttributes {\n");
            // A List appends as its type name here, not as its elements, so this text does not
            // show which evidence ids were sent.
            sb.Append("  EvidenceIds: ").Append(EvidenceIds).Append("\n");
            sb.Append("  TargetPartnerId: ").Append(TargetPartnerId).Append("\n");
            sb.Append("  SharerId: ").Append(SharerId).Append("\n");
            sb.Append("}\n");
            return sb.ToString();
        }

        /// <summary>
        /// Returns the JSON string presentation of the object
        /// </summary>
        /// <returns>JSON string presentation of the object</returns>
        public virtual string ToJson()
        {
            // Newtonsoft ignores EmitDefaultValue from the data contract unless configured, so
            // this JSON may still contain all-zero Guids and a null list.
            return Newtonsoft.Json.JsonConvert.SerializeObject(this, Newtonsoft.Json.Formatting.Indented);
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="input">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object input)
        {
            return this.Equals(input as V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPatchRequestDataAttributes);
        }

        /// <summary>
        /// Returns true if V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPatchRequestDataAttributes instances are equal
        /// </summary>
        /// <param name="input">Instance of V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPatchRequestDataAttributes to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPatchRequestDataAttributes input)
        {
            if (input == null)
            {
                return false;
            }
            // Lists match when both are null, or when both hold the same strings in the same
            // order; reordering the evidence ids makes two requests unequal.
            return
                (
                    this.EvidenceIds == input.EvidenceIds ||
                    this.EvidenceIds != null &&
                    input.EvidenceIds != null &&
                    this.EvidenceIds.SequenceEqual(input.EvidenceIds)
                ) &&
                (
                    this.TargetPartnerId == input.TargetPartnerId ||
                    this.TargetPartnerId.Equals(input.TargetPartnerId)
                ) &&
                (
                    this.SharerId == input.SharerId ||
                    this.SharerId.Equals(input.SharerId)
                );
        }

        /// <summary>
        /// Gets the hash code
        /// </summary>
        /// <returns>Hash code</returns>
        public override int GetHashCode()
        {
            HashCode hashCode = default;
            // The list's items are added in order, not the list object, so equal lists in
            // different list objects hash alike.
            foreach (var item in this.EvidenceIds ?? [])
                hashCode.Add(item);
            hashCode.Add(this.TargetPartnerId);
            hashCode.Add(this.SharerId);
            return hashCode.ToHashCode();
        }

        /// <summary>
        /// To validate all properties of the instance
        /// </summary>
        /// <param name="validationContext">Validation context</param>
        /// <returns>Validation Result</returns>
        IEnumerable<ValidationResult> IValidatableObject.Validate(ValidationContext validationContext)
        {
            // No rules are checked here: a null or empty evidence list and all-zero partner ids
            // all pass validation.
            yield break;
        }

    }
}
