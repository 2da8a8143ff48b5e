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
    /// CasesInner
    /// </summary>
    [DataContract(Name = "cases_inner")]
    public class CasesInner : System.IEquatable<CasesInner>, IValidatableObject
    {        /// <summary>
        /// Initializes a new instance of the <see cref="CasesInner" /> class.
        /// </summary>
        /// <param name="id">id.</param>
        /// <param name="folder">folder.</param>
        [JsonConstructorAttribute]
        protected CasesInner() { }
        /// <summary>
        /// Both arguments are optional, so new CasesInner() gives Guid.Empty and a null Folder.
        /// </summary>
        public CasesInner(Guid id = default, string folder = default)
        {
            this.Id = id;
            this.Folder = folder;
        }
        
        /// <summary>
        /// Gets or Sets Id
        /// </summary>
        [DataMember(Name = "id", EmitDefaultValue = false)]
        public Guid Id { get; set; }        /// <summary>
        /// Gets or Sets Folder
        /// </summary>
        [DataMember(Name = "folder", EmitDefaultValue = false)]
        public string Folder { get; set; }        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            // The text layout comes from kj.axh lookups by number. Id and Folder are written
            // between them, and a null Folder appends nothing.
            var sb = new StringBuilder();
            sb.Append("" + kj.axh(33748));
            sb.Append(kj.axh(33728)).Append(Id).Append(kj.axh(33337));
            sb.Append(kj.axh(33335)).Append(Folder).Append(kj.axh(33337));
            sb.Append(kj.axh(33324));
            return sb.ToString();
        }
          
        /// <summary>
        /// Returns the JSON string presentation of the object
        /// </summary>
        /// <returns>JSON string presentation of the object</returns>
        public virtual string ToJson()
        {
            // Serialization follows the DataMember names. A Guid.Empty id and a null folder are
            // left out because EmitDefaultValue is false.
            return Newtonsoft.Json.JsonConvert.SerializeObject(this, Newtonsoft.Json.Formatting.Indented);
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="input">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object input)
        {
            return this.Equals(input as CasesInner);
        }

        /// <summary>
        /// Returns true if CasesInner instances are equal
        /// </summary>
        /// <param name="input">Instance of CasesInner to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(CasesInner input)
        {
            if (input == null)
                return false;

            // Id is a Guid value, so both checks compare by value. Folder uses ordinal string
            // equality, and two null folders count as equal.
            return 
                (
                    this.Id == input.Id
                    || this.Id.Equals(input.Id)
                ) && 
                (
                    this.Folder == input.Folder
                    || (this.Folder != null &&
                    this.Folder.Equals(input.Folder))
                );
        }

        /// <summary>
        /// Gets the hash code
        /// </summary>
        /// <returns>Hash code</returns>
        public override int GetHashCode()
        {
            // System.HashCode already mixes without overflow exceptions, so unchecked changes
            // nothing here.
            unchecked // Overflow is fine, just wrap
            {
                var hashCode = new System.HashCode();
                hashCode.Add(this.Id);
                // A null Folder adds nothing to the hash, so it hashes like an instance whose
                // Folder was never set. Equal instances still get equal hashes.
                if (this.Folder != null)
                    hashCode.Add(this.Folder);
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
            // No rules are checked, so validation always succeeds, even for an empty id or a null
            // folder.
            yield break;
        }
    }
}
