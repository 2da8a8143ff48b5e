using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using Newtonsoft.Json;

namespace Norderio.Partner.Api.Client.Evidence.Model
{ 
    /// <summary>
    /// CompleteEvidenceRequest
    /// </summary>
    [DataContract(Name = "CompleteEvidence_request")]
    public class CompleteEvidenceRequest : IEquatable<CompleteEvidenceRequest>, IValidatableObject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CompleteEvidenceRequest" /> class.
        /// </summary>
        [JsonConstructorAttribute]
        protected CompleteEvidenceRequest() { }
        /// <summary>
        /// Initializes a new instance of the <see cref="CompleteEvidenceRequest" /> class.
        /// </summary>
        /// <param name="ingestion">ingestion (required).</param>
        /// <param name="metadata">metadata (required).</param>
        /// <param name="cases">An array of case ids the evidence should be included in.</param>
        /// <param name="notes">An array of notes to attach to the newly created evidence.</param>
        public CompleteEvidenceRequest(CreateEvidenceRequestIngestion? ingestion = default, CreateEvidenceRequestMetadata? metadata = default, List<CasesInner>? cases = default, List<NotesInner>? notes = default)
        {
            // to ensure "ingestion" is required (not null)
            if (ingestion == null)
            {
                // Thrown before any property is assigned, so a failed construction never yields a
                // half-built request; the two kj.axh arguments become the parameter name and
                // message of the exception.
                throw new ArgumentNullException(kj.axh(35912), kj.axh(36030));
            }
            // Ingestion is checked first, so when both ingestion and metadata are null the
            // exception concerns ingestion.
            this.Ingestion = ingestion;
            // to ensure "metadata" is required (not null)
            if (metadata == null)
            {
                throw new ArgumentNullException(kj.axh(36078), kj.axh(36069));
            }
            this.Metadata = metadata;
            // Cases and Notes may be null and are stored as passed, with no copy, so later changes
            // to the caller's lists show up in this request.
            this.Cases = cases;
            this.Notes = notes;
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
        /// An array of case ids the evidence should be included in.
        /// </summary>
        /// <value>An array of case ids the evidence should be included in.</value>
        [DataMember(Name = "cases", EmitDefaultValue = false)]
        public List<CasesInner>? Cases { get; set; }

        /// <summary>
        /// An array of notes to attach to the newly created evidence
        /// </summary>
        /// <value>An array of notes to attach to the newly created evidence</value>
        [DataMember(Name = "notes", EmitDefaultValue = true)]
        public List<NotesInner>? Notes { get; set; }

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(kj.axh(36630));
            sb.Append(kj.axh(36725)).Append(Ingestion).Append(kj.axh(36711));
            sb.Append(kj.axh(36709)).Append(Metadata).Append(kj.axh(36711));
            // A List appended here prints its type name rather than its items, so two requests
            // with different cases look the same in this text.
            sb.Append(kj.axh(36696)).Append(Cases).Append(kj.axh(36711));
            sb.Append(kj.axh(36686)).Append(Notes).Append(kj.axh(36711));
            sb.Append(kj.axh(36676));
            return sb.ToString();
        }
  
        /// <summary>
        /// Returns the JSON string presentation of the object
        /// </summary>
        /// <returns>JSON string presentation of the object</returns>
        public virtual string ToJson()
        {
            // Newtonsoft honors the DataMember names and EmitDefaultValue flags, so a null Cases
            // is left out of the JSON while a null Notes is written as null.
            return JsonConvert.SerializeObject(this, Formatting.Indented);
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="input">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object? input)
        {
            return this.Equals(input as CompleteEvidenceRequest);
        }

        /// <summary>
        /// Returns true if CompleteEvidenceRequest instances are equal
        /// </summary>
        /// <param name="input">Instance of CompleteEvidenceRequest to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(CompleteEvidenceRequest? input)
        {
            if (input == null)
            {
                return false;
            }
            // Lists compare by their items in order through SequenceEqual; a null list and an
            // empty list are unequal, and so are the same case ids given in another order.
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
                ) && 
                (
                    this.Cases == input.Cases ||
                    this.Cases != null &&
                    input.Cases != null &&
                    this.Cases.SequenceEqual(input.Cases)
                ) && 
                (
                    this.Notes == input.Notes ||
                    this.Notes != null &&
                    input.Notes != null &&
                    this.Notes.SequenceEqual(input.Notes)
                );
        }

        /// <summary>
        /// To validate all properties of the instance
        /// </summary>
        /// <param name="validationContext">Validation context</param>
        /// <returns>Validation Result</returns>
        IEnumerable<ValidationResult> IValidatableObject.Validate(ValidationContext validationContext)
        {
            // No rules are checked here; the null checks exist only in the public constructor, so
            // an instance made by the JSON constructor or through the setters can have a null
            // Ingestion or Metadata.
            yield break;
        }
    }
}
