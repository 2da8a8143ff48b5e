using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Runtime.Serialization;
using System.ComponentModel.DataAnnotations;
using OpenAPIDateConverter = Norderio.Partner.Api.Client.Shared.OpenAPIDateConverter;

namespace Norderio.Partner.Api.Client.Evidence.Model
{
    /// <summary>
    /// CreateEvidenceRequestIngestion
    /// </summary>
    [DataContract(Name = "CreateEvidence_request_ingestion")]
    public class CreateEvidenceRequestIngestion : IEquatable<CreateEvidenceRequestIngestion>, IValidatableObject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CreateEvidenceRequestIngestion" /> class.
        /// </summary>
        /// <param name="uniqueKey">Stable key per agency for idempotency and ingestion tracking.</param>
        [Newtonsoft.Json.JsonConstructorAttribute]
        protected CreateEvidenceRequestIngestion() { }
        /// <summary>
        /// The key is optional: null is accepted and kept, unlike the required members of the
        /// parent request.
        /// </summary>
        public CreateEvidenceRequestIngestion(string uniqueKey = default(string))
        {
            // The key is stored as given, with no trimming or format check; an empty string is
            // kept and, being non-null, is still written to JSON.
            this.UniqueKey = uniqueKey;
        }
    
        /// <summary>
        /// Stable key per agency for idempotency and ingestion tracking
        /// </summary>
        /// <value>Stable key per agency for idempotency and ingestion tracking</value>
        [DataMember(Name = "uniqueKey", EmitDefaultValue = false)]
        public string UniqueKey { get; set; }

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.Append("class CreateEvidenceRequestIngestion {\n");
            sb.Append("  UniqueKey: ").Append(UniqueKey).Append("\n");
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
            return this.Equals(input as CreateEvidenceRequestIngestion);
        }

        /// <summary>
        /// Returns true if CreateEvidenceRequestIngestion instances are equal
        /// </summary>
        /// <param name="input">Instance of CreateEvidenceRequestIngestion to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(CreateEvidenceRequestIngestion input)
        {
            if (input == null)
            {
                return false;
            }
            // String equality here is ordinal and case-sensitive, so keys that differ only in case
            // count as different records.
            return 
                (
                    this.UniqueKey == input.UniqueKey ||
                    (this.UniqueKey != null &&
                    this.UniqueKey.Equals(input.UniqueKey))
                );
        }

        /// <summary>
        /// Gets the hash code
        /// </summary>
        /// <returns>Hash code</returns>
        public override int GetHashCode()
        {
            unchecked
            {
                var hashCode = new System.HashCode();
                // A null key contributes a fixed value, so every keyless ingestion shares one hash
                // code, matching how Equals treats them.
                hashCode.Add(this.UniqueKey);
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
            // Ingestion carries no validation rules, so an absent or empty key passes.
            yield break;
        }
    }

}
