using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
namespace Norderio.Partner.Api.Client.Evidence.Model
{
    /// <summary>
    /// WriteBlock_400_response_context
    /// </summary>
    [DataContract(Name = "WriteBlock_400_response_context")]
    public partial class WriteBlock400ResponseContext : IEquatable<WriteBlock400ResponseContext>, IValidatableObject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="WriteBlock400ResponseContext" /> class
        /// for deserialization.
        /// </summary>
        [JsonConstructorAttribute]
        protected WriteBlock400ResponseContext() { }
        /// <summary>
        /// Initializes a new instance of the <see cref="WriteBlock400ResponseContext" /> class.
        /// </summary>
        /// <param name="request">request.</param>
        public WriteBlock400ResponseContext(string request = default(string))
        {
            // Request may be null, and a null request is left out of the JSON because of
            // EmitDefaultValue false.
            this.Request = request;
        }
        /// <summary>
        /// Gets or Sets Request
        /// </summary>
        [DataMember(Name = "request", EmitDefaultValue = false)]
        public string Request { get; set; }
        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append(kj.axh(53398));
            // A null request appends nothing, so the label is followed directly by the line break.
            stringBuilder.Append(kj.axh(53488)).Append(Request).Append(kj.axh(53476));
            stringBuilder.Append(kj.axh(53474));
            return stringBuilder.ToString();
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
            // Objects of another type or null compare unequal via the as cast.
            return Equals(input as WriteBlock400ResponseContext);
        }

        /// <summary>
        /// Returns true if WriteBlock400ResponseContext instances are equal
        /// </summary>
        /// <param name="input">Instance of WriteBlock400ResponseContext to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(WriteBlock400ResponseContext input)
        {
            if (input == null)
            {
                return false;
            }
            // Request compares by string value with ordinal, case-sensitive rules; two null
            // requests are equal.
            return
                (
                    this.Request == input.Request ||
                    (this.Request != null &&
                    this.Request.Equals(input.Request))
                );
        }

        /// <summary>
        /// Returns the hash code for the instance
        /// </summary>
        /// <returns>Hash code</returns>
        public override int GetHashCode()
        {
            HashCode hashCode = default(HashCode);
            // A string hashes by its contents, so requests equal by Equals also share a hash code.
            hashCode.Add(Request);
            return hashCode.ToHashCode();
        }

        /// <summary>
        /// To validate all properties of the instance
        /// </summary>
        /// <param name="validationContext">Validation context</param>
        /// <returns>Validation Result</returns>
        IEnumerable<ValidationResult> IValidatableObject.Validate(ValidationContext validationContext)
        {
            // No constraints are checked on Request; every instance validates.
            yield break;
        }
    }
}
