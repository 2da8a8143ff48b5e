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
    /// WriteBlock_400_response
    /// </summary>
    [DataContract(Name = "WriteBlock_400_response")]
    public partial class WriteBlock400Response : IEquatable<WriteBlock400Response>, IValidatableObject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="WriteBlock400Response" /> class
        /// for deserialization.
        /// </summary>
        [JsonConstructorAttribute]
        protected WriteBlock400Response() { }
        /// <summary>
        /// Initializes a new instance of the <see cref="WriteBlock400Response" /> class.
        /// </summary>
        /// <param name="code">code.</param>
        /// <param name="reasons">reasons.</param>
        /// <param name="context">context.</param>
        public WriteBlock400Response(string code = default(string), List<string> reasons = default(List<string>), WriteBlock400ResponseContext context = default(WriteBlock400ResponseContext))
        {
            // All three fields may stay null; EmitDefaultValue false drops null members from the
            // JSON.
            this.Code = code;
            this.Reasons = reasons;
            this.Context = context;
        }

        /// <summary>
        /// Gets or Sets Code
        /// </summary>
        [DataMember(Name = "code", EmitDefaultValue = false)]
        public string Code { get; set; }

        /// <summary>
        /// Gets or Sets Reasons
        /// </summary>
        [DataMember(Name = "reasons", EmitDefaultValue = false)]
        public List<string> Reasons { get; set; }

        /// <summary>
        /// Gets or Sets Context
        /// </summary>
        [DataMember(Name = "context", EmitDefaultValue = false)]
        public WriteBlock400ResponseContext Context { get; set; }

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append(kj.axh(53339));
            stringBuilder.Append(kj.axh(53436)).Append(Code).Append(kj.axh(53427));
            // A List appends its type name rather than its items, so the reasons themselves are
            // not shown in this text.
            stringBuilder.Append(kj.axh(53425)).Append(Reasons).Append(kj.axh(53427));
            stringBuilder.Append(kj.axh(53413)).Append(Context).Append(kj.axh(53427));
            stringBuilder.Append(kj.axh(53401));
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
            // Anything that is not a WriteBlock400Response compares unequal.
            return Equals(input as WriteBlock400Response);
        }

        /// <summary>
        /// Returns true if WriteBlock400Response instances are equal
        /// </summary>
        /// <param name="input">Instance of WriteBlock400Response to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(WriteBlock400Response input)
        {
            if (input == null)
            {
                return false;
            }
            return
                (
                    this.Code == input.Code ||
                    (this.Code != null &&
                    this.Code.Equals(input.Code))
                ) &&
                (
                    this.Reasons == input.Reasons ||
                    (this.Reasons != null &&
                    input.Reasons != null &&
                    this.Reasons.SequenceEqual(input.Reasons))
                ) &&
                (
                    this.Context == input.Context ||
                    (this.Context != null &&
                    this.Context.Equals(input.Context))
                );
        }

        /// <summary>
        /// Returns the hash code for the instance
        /// </summary>
        /// <returns>Hash code</returns>
        public override int GetHashCode()
        {
            HashCode hashCode = default(HashCode);
            hashCode.Add(Code);
            // The list's items are hashed in order, as Equals compares them, so two equal
            // responses holding different list objects give the same hash code.
            foreach (var reason in Reasons ?? [])
                hashCode.Add(reason);
            hashCode.Add(Context);
            return hashCode.ToHashCode();
        }

        /// <summary>
        /// To validate all properties of the instance
        /// </summary>
        /// <param name="validationContext">Validation context</param>
        /// <returns>Validation Result</returns>
        IEnumerable<ValidationResult> IValidatableObject.Validate(ValidationContext validationContext)
        {
            // Nothing is validated; a response with no code or reasons still passes.
            yield break;
        }
    }
}
