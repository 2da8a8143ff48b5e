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
    /// Represents the metadata information for an evidence type tied to an eForm response.
    /// </summary>
    [DataContract(Name = "evidenceMetadata")]
    public class EvidenceMetadata : IEquatable<EvidenceMetadata>, IValidatableObject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="EvidenceMetadata" /> class.
        /// </summary>
        [JsonConstructorAttribute]
        protected EvidenceMetadata() { }
        /// <summary>
        /// Initializes a new instance of the <see cref="EvidenceMetadata" /> class.
        /// </summary>
        /// <param name="evidenceId">Unique ID of the evidence type..</param>
        /// <param name="evidenceChecksum">Checksum of the evidence within the form response..</param>
        /// <param name="evidenceSerialNumber">Serial number for the module which collected this piece of evidence. Can also provide an entity type for other IoT events..</param>
        public EvidenceMetadata(Guid evidenceId = default, string evidenceChecksum = default, string evidenceSerialNumber = default)
        {
            // Every argument is optional. With the defaults, EvidenceId is the default Guid and
            // both strings are null. Because of EmitDefaultValue = false, Newtonsoft.Json leaves
            // all three out of the JSON it writes.
            EvidenceId = evidenceId;
            EvidenceChecksum = evidenceChecksum;
            EvidenceSerialNumber = evidenceSerialNumber;
        }

        /// <summary>
        /// Unique ID of the evidence type.
        /// </summary>
        /// <value>Unique ID of the evidence type.</value>
        [DataMember(Name = "evidenceId", EmitDefaultValue = false)]
        public Guid EvidenceId { get; set; }

        /// <summary>
        /// Checksum of the evidence within the form response.
        /// </summary>
        /// <value>Checksum of the evidence within the form response.</value>
        [DataMember(Name = "evidenceChecksum", EmitDefaultValue = false)]
        public string EvidenceChecksum { get; set; }

        /// <summary>
        /// Serial number for the module which collected this piece of evidence. Can also provide an entity type for other IoT events.
        /// </summary>
        /// <value>Serial number for the module which collected this piece of evidence. Can also provide an entity type for other IoT events.</value>
        [DataMember(Name = "evidenceSerialNumber", EmitDefaultValue = false)]
        public string EvidenceSerialNumber { get; set; }

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            // Lines end with "\n" rather than Environment.NewLine, so the text is the same on
            // every platform. A null string appends nothing, so a missing checksum or serial
            // number shows as an empty value after its label.
            StringBuilder sb = new StringBuilder();
            sb.Append("class EvidenceMetadata {\n");
            sb.Append("  EvidenceId: ").Append(EvidenceId).Append("\n");
            sb.Append("  EvidenceChecksum: ").Append(EvidenceChecksum).Append("\n");
            sb.Append("  EvidenceSerialNumber: ").Append(EvidenceSerialNumber).Append("\n");
            sb.Append("}\n");
            return sb.ToString();
        }

        /// <summary>
        /// Returns the JSON string presentation of the object
        /// </summary>
        /// <returns>JSON string presentation of the object</returns>
        public virtual string ToJson()
        {
            // Members holding their default value are skipped because of EmitDefaultValue = false.
            // The result can therefore lack keys that were present in the JSON the object was read
            // from.
            return JsonConvert.SerializeObject(this, Formatting.Indented);
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="input">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object input)
        {
            // The "as" cast yields null for any other type, and the typed overload treats null as
            // unequal.
            return this.Equals(input as EvidenceMetadata);
        }

        /// <summary>
        /// Returns true if EvidenceMetadata instances are equal
        /// </summary>
        /// <param name="input">Instance of EvidenceMetadata to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(EvidenceMetadata input)
        {
            // A live instance never equals null, so this check also keeps the member reads below
            // from failing on a null input.
            if (input == null)
                return false;

            // Strings compare by ordinal value, so two checksums that differ only in letter case
            // are unequal. A field that is null on both sides counts as equal. A field that is
            // null on one side only does not.
            return
                (
                    EvidenceId == input.EvidenceId
                    ||
                    EvidenceId.Equals(input.EvidenceId)
                ) &&
                (
                    EvidenceChecksum == input.EvidenceChecksum
                    ||
                    (EvidenceChecksum != null &&
                    EvidenceChecksum.Equals(input.EvidenceChecksum))
                ) &&
                (
                    EvidenceSerialNumber == input.EvidenceSerialNumber
                    ||
                    (EvidenceSerialNumber != null &&
                    EvidenceSerialNumber.Equals(input.EvidenceSerialNumber))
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
                var hashCode = new System.HashCode();
                hashCode.Add(EvidenceId);
                // Null fields are skipped rather than hashed, so two instances that Equals treats
                // as equal also hash alike. System.HashCode is seeded per process, so the result
                // must not be stored or sent elsewhere.
                if (EvidenceChecksum != null)
                    hashCode.Add(EvidenceChecksum);
                if (EvidenceSerialNumber != null)
                    hashCode.Add(EvidenceSerialNumber);
                return hashCode.ToHashCode();
            }
        }

        /// <summary>
        /// To validate all properties of the instance
        /// </summary>
        /// <param name="validationContext">Validation context</param>
        /// <returns>Validation Result</returns>
        IEnumerable<ValidationResult> IValidatableObject.Validate(ValidationContext validationContext)
        {
            // There are no rules to check, so validation always succeeds with no results.
            yield break;
        }
    }

}
