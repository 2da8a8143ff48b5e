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
    /// Access information for a member&#x27;s evidence restriction level.
    /// </summary>
    [DataContract(Name = "_v1_agencies__agencyId__evidence__evidenceId__access_list_get_200_response_data_attributes")]
    public partial class V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200ResponseDataAttributes : IEquatable<V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200ResponseDataAttributes>, IValidatableObject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200ResponseDataAttributes" /> class.
        /// </summary>
        [JsonConstructorAttribute]
        protected V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200ResponseDataAttributes() { }
        /// <summary>
        /// Initializes a new instance of the <see cref="V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200ResponseDataAttributes" /> class.
        /// </summary>
        /// <param name="link">A url to view the evidence.</param>
        /// <param name="restrictionLevel">The restriction level for the evidence. 0 &#x3D; PUBLIC, 1 &#x3D; AGENCY, 2 &#x3D; RESTRICTED.</param>
        public V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200ResponseDataAttributes(string link = default(string), int restrictionLevel = default(int))
        {
            // Nothing is checked here, so a null link or any integer restriction level, including
            // values outside 0 to 2, is stored as given.
            this.Link = link;
            this.RestrictionLevel = restrictionLevel;
        }

        /// <summary>
        /// A url to view the evidence
        /// </summary>
        /// <value>A url to view the evidence</value>
        [DataMember(Name = "link", EmitDefaultValue = false)]
        public string Link { get; set; }

        /// <summary>
        /// The restriction level for the evidence. 0 &#x3D; PUBLIC, 1 &#x3D; AGENCY, 2 &#x3D; RESTRICTED
        /// </summary>
        /// <value>The restriction level for the evidence. 0 &#x3D; PUBLIC, 1 &#x3D; AGENCY, 2 &#x3D; RESTRICTED</value>
        [DataMember(Name = "restriction_level", EmitDefaultValue = false)]
        public int RestrictionLevel { get; set; }

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("class V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200ResponseDataAttributes {\n");
            // StringBuilder appends nothing for a null Link, so a missing link prints as an empty
            // value.
            sb.Append("  Link: ").Append(Link).Append("\n");
            sb.Append("  RestrictionLevel: ").Append(RestrictionLevel).Append("\n");
            sb.Append("}\n");
            return sb.ToString();
        }
  
        /// <summary>
        /// Returns the JSON string presentation of the object
        /// </summary>
        /// <returns>JSON string presentation of the object</returns>
        public virtual string ToJson()
        {
            // EmitDefaultValue = false on the members drops a null link and a restriction level of
            // 0 from the JSON, so level 0 is absent in output rather than written out.
            return Newtonsoft.Json.JsonConvert.SerializeObject(this, Newtonsoft.Json.Formatting.Indented);
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="input">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object input)
        {
            return this.Equals(input as V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200ResponseDataAttributes);
        }

        /// <summary>
        /// Returns true if V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200ResponseDataAttributes instances are equal
        /// </summary>
        /// <param name="input">Instance of V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200ResponseDataAttributes to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200ResponseDataAttributes input)
        {
            if (input == null)
                return false;

            // Two null links count as equal through the == test; a null link on this side never
            // equals a non-null one, because Equals is only called when this.Link is not null.
            return 
                (
                    this.Link == input.Link 
                    ||
                    (this.Link != null &&
                    this.Link.Equals(input.Link))
                ) && 
                (
                    this.RestrictionLevel == input.RestrictionLevel 
                    ||
                    this.RestrictionLevel.Equals(input.RestrictionLevel)
                );
        }

        /// <summary>
        /// Gets the hash code
        /// </summary>
        /// <returns>Hash code</returns>
        public override int GetHashCode()
        {
            // HashCode does not overflow-check, so this block changes nothing; equal objects hash
            // alike because Link and RestrictionLevel are the same fields Equals compares.
            unchecked // Overflow is fine, just wrap
            {
                HashCode hashCode = new();
                // A null Link is skipped rather than added, so a null link and an absent one both
                // leave the hash fed only by RestrictionLevel.
                if (this.Link != null)
                    hashCode.Add(this.Link);
                hashCode.Add(this.RestrictionLevel);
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
            // No rule is enforced, so validation always succeeds whatever the link or level holds.
            yield break;
        }
    }

}
