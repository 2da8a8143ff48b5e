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
    /// CreateEvidenceRequest
    /// </summary>
    [DataContract(Name = "CreateEvidence_request")]
    public class CreateEvidenceRequest : IEquatable<CreateEvidenceRequest>, IValidatableObject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CreateEvidenceRequest" /> class.
        /// </summary>
        /// <param name="ingestion"> (required).</param>
        /// <param name="metadata"> (required).</param>
        [Newtonsoft.Json.JsonConstructorAttribute]
        protected CreateEvidenceRequest() { }
        /// <summary>
        /// Both arguments default to null, yet passing null for either throws, so callers must
        /// always supply ingestion and metadata even though the signature marks them optional.
        /// </summary>
        public CreateEvidenceRequest(CreateEvidenceRequestIngestion ingestion = default(CreateEvidenceRequestIngestion), CreateEvidenceRequestMetadata metadata = default(CreateEvidenceRequestMetadata))
        {
            // to ensure "ingestion" is required (not null)
            if (ingestion == null)
            {
                throw new ArgumentNullException(nameof(ingestion), "ingestion is a required property for CreateEvidenceRequest and cannot be null");
            }
            // Ingestion is assigned before metadata is checked, but the throw discards the
            // half-built instance, so no caller sees it.
            this.Ingestion = ingestion;
            // to ensure "metadata" is required (not null)
            if (metadata == null)
            {
                throw new ArgumentNullException(nameof(metadata), "metadata is a required property for CreateEvidenceRequest and cannot be null");
            }
            // The public setters bypass these null checks, so an instance can still end up holding
            // null after construction.
            this.Metadata = metadata;
        }
    
        /// <summary>
        /// Gets or Sets Ingestion
        /// </summary>
        [DataMember(Name = "ingestion", IsRequired = true, EmitDefaultValue = true)]
        public CreateEvidenceRequestIngestion Ingestion { get; set; }

        /// <summary>
        /// Gets or Sets Metadata
        /// </summary>
        [DataMember(Name = "metadata", IsRequired = true, EmitDefaultValue = true)]
        public CreateEvidenceRequestMetadata Metadata { get; set; }

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.Append("class CreateEvidenceRequest {\n");
            sb.Append("  Ingestion: ").Append(Ingestion).Append("\n");
            sb.Append("  Metadata: ").Append(Metadata).Append("\n");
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
            // A non-matching type turns into null through the "as" cast and then compares unequal,
            // rather than throwing.
            return this.Equals(input as CreateEvidenceRequest);
        }

        /// <summary>
        /// Returns true if CreateEvidenceRequest instances are equal
        /// </summary>
        /// <param name="input">Instance of CreateEvidenceRequest to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(CreateEvidenceRequest input)
        {
            if (input == null)
            {
                return false;
            }
            // Each side is equal when both references match (including both null) or when the left
            // one is non-null and reports equality, so two requests with null parts still compare
            // equal.
            return 
                (
                    this.Ingestion == input.Ingestion ||
                    (this.Ingestion != null &&
                    this.Ingestion.Equals(input.Ingestion))
                ) && 
                (
                    this.Metadata == input.Metadata ||
                    (this.Metadata != null &&
                    this.Metadata.Equals(input.Metadata))
                );
        }

        /// <summary>
        /// Gets the hash code
        /// </summary>
        /// <returns>Hash code</returns>
        public override int GetHashCode()
        {
            // System.HashCode does its own mixing, so unchecked has nothing here to affect.
            unchecked
            {
                // Hashes the same two members that Equals compares, which keeps equal requests on
                // equal hash codes for use as dictionary keys or in sets.
                var hashCode = new System.HashCode();
                hashCode.Add(this.Ingestion);
                hashCode.Add(this.Metadata);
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
            // No rules beyond the constructor's null checks are enforced here, so validation
            // always succeeds.
            yield break;
        }
    }

}
