using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Runtime.Serialization;
using System.Text;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;

namespace Norderio.Partner.Api.Client.Evidence.Model {    /// <summary>
    /// CompleteEvidence200Response
    /// </summary>
    [DataContract(Name = "CompleteEvidence_200_response")]
    public class CompleteEvidence200Response : System.IEquatable<CompleteEvidence200Response>, IValidatableObject
    {        /// <summary>
        /// Initializes a new instance of the <see cref="CompleteEvidence200Response" /> class.
        /// </summary>
        /// <param name="id">id.</param>
        /// <param name="ingestion">ingestion.</param>
        /// <param name="metadata">metadata.</param>
        /// <param name="cases">cases.</param>
        /// <param name="notes">notes.</param>
        [JsonConstructorAttribute]
        protected CompleteEvidence200Response() { }
        /// <summary>
        /// Every argument is optional. The lists are stored as the same references that were passed
        /// in, so later changes by the caller show through this object.
        /// </summary>
        public CompleteEvidence200Response(Guid id = default, Ingestion ingestion = default, CompleteEvidence200ResponseMetadata metadata = default, List<CasesInner> cases = default, List<NotesInner> notes = default)
        {
            this.Id = id;
            this.Ingestion = ingestion;
            this.Metadata = metadata;
            this.Cases = cases;
            this.Notes = notes;
        }
        
        /// <summary>
        /// Gets or Sets Id
        /// </summary>
        [DataMember(Name = "id", EmitDefaultValue = false)]
        public Guid Id { get; set; }        /// <summary>
        /// Gets or Sets Ingestion
        /// </summary>
        [DataMember(Name = "ingestion", EmitDefaultValue = false)]
        public Ingestion Ingestion { get; set; }        /// <summary>
        /// Gets or Sets Metadata
        /// </summary>
        [DataMember(Name = "metadata", EmitDefaultValue = false)]
        public CompleteEvidence200ResponseMetadata Metadata { get; set; }        /// <summary>
        /// Gets or Sets Cases
        /// </summary>
        [DataMember(Name = "cases", EmitDefaultValue = false)]
        public List<CasesInner> Cases { get; set; }        /// <summary>
        /// Gets or Sets Notes
        /// </summary>
        [DataMember(Name = "notes", EmitDefaultValue = true)]
        public List<NotesInner> Notes { get; set; }        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            // The layout comes from kj.axh lookups by number. Each member is written between them,
            // and Cases and Notes are written with the list's own ToString, not their items.
            var sb = new StringBuilder();
            sb.Append("" + kj.axh(33321));
            sb.Append(kj.axh(33284)).Append(Id).Append(kj.axh(33405));
            sb.Append(kj.axh(33403)).Append(Ingestion).Append(kj.axh(33405));
            sb.Append(kj.axh(33389)).Append(Metadata).Append(kj.axh(33405));
            sb.Append(kj.axh(33376)).Append(Cases).Append(kj.axh(33405));
            sb.Append(kj.axh(33366)).Append(Notes).Append(kj.axh(33405));
            sb.Append(kj.axh(33356));
            return sb.ToString();
        }
          
        /// <summary>
        /// Returns the JSON string presentation of the object
        /// </summary>
        /// <returns>JSON string presentation of the object</returns>
        public virtual string ToJson()
        {
            // Members at their default value, such as Guid.Empty or null, are omitted, except
            // notes. Notes has EmitDefaultValue true, so a null list is still written under
            // "notes".
            return Newtonsoft.Json.JsonConvert.SerializeObject(this, Newtonsoft.Json.Formatting.Indented);
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="input">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object input)
        {
            return this.Equals(input as CompleteEvidence200Response);
        }

        /// <summary>
        /// Returns true if CompleteEvidence200Response instances are equal
        /// </summary>
        /// <param name="input">Instance of CompleteEvidence200Response to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(CompleteEvidence200Response input)
        {
            // An input of another type arrives here as null through the object overload, so it is
            // never equal.
            if (input == null)
                return false;

            // Ingestion and Metadata are compared with their own Equals, and null matches only
            // null. Cases and Notes are compared item by item in order, so [a, b] and [b, a]
            // differ. A null list never equals an empty list.
            return 
                (
                    this.Id == input.Id
                    || this.Id.Equals(input.Id)
                ) && 
                (
                    this.Ingestion == input.Ingestion
                    || (this.Ingestion != null &&
                    this.Ingestion.Equals(input.Ingestion))
                ) && 
                (
                    this.Metadata == input.Metadata
                    || (this.Metadata != null &&
                    this.Metadata.Equals(input.Metadata))
                ) && 
                (
                    this.Cases == input.Cases
                    || this.Cases != null &&
                    input.Cases != null &&
                    this.Cases.SequenceEqual(input.Cases)
                ) && 
                (
                    this.Notes == input.Notes
                    || this.Notes != null &&
                    input.Notes != null &&
                    this.Notes.SequenceEqual(input.Notes)
                );
        }

        /// <summary>
        /// Gets the hash code
        /// </summary>
        /// <returns>Hash code</returns>
        public override int GetHashCode()
        {
            // System.HashCode cannot overflow-throw, so unchecked has no effect on the result.
            unchecked // Overflow is fine, just wrap
            {
                var hashCode = new System.HashCode();
                hashCode.Add(this.Id);
                // Null members are skipped rather than hashed as a placeholder. An instance with
                // only Id set hashes the same as the Id alone fed to a fresh HashCode.
                if (this.Ingestion != null)
                    hashCode.Add(this.Ingestion);
                if (this.Metadata != null)
                    hashCode.Add(this.Metadata);
                // The lists' items are added in order, so their hash comes from the items' own
                // hashes, not from the list instance.
                if (this.Cases != null)
                    foreach (var item in this.Cases)
                        hashCode.Add(item);
                if (this.Notes != null)
                    foreach (var item in this.Notes)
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
            // No rules are checked, so the response always validates, whatever members are null.
            yield break;
        }
    }
}
