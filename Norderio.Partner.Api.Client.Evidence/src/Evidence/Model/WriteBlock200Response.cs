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
    /// WriteBlock_200_response
    /// </summary>
    [DataContract(Name = "WriteBlock_200_response")]
    public partial class WriteBlock200Response : IEquatable<WriteBlock200Response>, IValidatableObject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="WriteBlock200Response" /> class
        /// for deserialization.
        /// </summary>
        [JsonConstructorAttribute]
        protected WriteBlock200Response() { }
        /// <summary>
        /// Initializes a new instance of the <see cref="WriteBlock200Response" /> class.
        /// </summary>
        /// <param name="index">index.</param>
        /// <param name="size">size.</param>
        /// <param name="signature">signature.</param>
        public WriteBlock200Response(int index = default(int), long size = default(long), FileSignature signature = default(FileSignature))
        {
            // Index and Size are value types, so omitted arguments leave them at 0; with
            // EmitDefaultValue false a zero index or size is left out of the JSON entirely.
            this.Index = index;
            this.Size = size;
            // Signature may be null; Equals and GetHashCode below both accept a null signature.
            this.Signature = signature;
        }
        /// <summary>
        /// Gets or Sets Index
        /// </summary>
        [DataMember(Name = "index", EmitDefaultValue = false)]
        public int Index { get; set; }
        /// <summary>
        /// Gets or Sets Size
        /// </summary>
        [DataMember(Name = "size", EmitDefaultValue = false)]
        public long Size { get; set; }
        /// <summary>
        /// Gets or Sets Signature
        /// </summary>
        [DataMember(Name = "signature", EmitDefaultValue = false)]
        public FileSignature Signature { get; set; }
        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            StringBuilder stringBuilder = new StringBuilder();
            // Each field is written as a label, its value and a line break, between an opening
            // header and a closing line; the label text comes from kj.axh by number.
            stringBuilder.Append(kj.axh(53280));
            stringBuilder.Append(kj.axh(53249)).Append(Index).Append(kj.axh(53367));
            stringBuilder.Append(kj.axh(53365)).Append(Size).Append(kj.axh(53367));
            // Appending Signature uses its ToString, and a null signature appends nothing, leaving
            // the label with an empty value.
            stringBuilder.Append(kj.axh(53356)).Append(Signature).Append(kj.axh(53367));
            stringBuilder.Append(kj.axh(53342));
            return stringBuilder.ToString();
        }
        /// <summary>
        /// Returns the JSON string presentation of the object
        /// </summary>
        /// <returns>JSON string presentation of the object</returns>
        public virtual string ToJson()
        {
            // Serializes with Newtonsoft.Json, indented; members whose value is the default are
            // left out because of EmitDefaultValue false.
            return Newtonsoft.Json.JsonConvert.SerializeObject(this, Newtonsoft.Json.Formatting.Indented);
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="input">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object input)
        {
            // An object of another type, or null, becomes null through the as cast and so compares
            // unequal.
            return Equals(input as WriteBlock200Response);
        }

        /// <summary>
        /// Returns true if WriteBlock200Response instances are equal
        /// </summary>
        /// <param name="input">Instance of WriteBlock200Response to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(WriteBlock200Response input)
        {
            if (input == null)
            {
                return false;
            }
            // Two null signatures count as equal through the reference check; a null signature on
            // this side only matches a null on the other.
            return
                (
                    this.Index == input.Index
                ) &&
                (
                    this.Size == input.Size
                ) &&
                (
                    this.Signature == input.Signature ||
                    (this.Signature != null &&
                    this.Signature.Equals(input.Signature))
                );
        }

        /// <summary>
        /// Returns the hash code for the instance
        /// </summary>
        /// <returns>Hash code</returns>
        public override int GetHashCode()
        {
            HashCode hashCode = default(HashCode);
            hashCode.Add(Index);
            hashCode.Add(Size);
            // Signature's own hash is used, so equal signatures must hash alike for Equals and
            // GetHashCode to agree.
            hashCode.Add(Signature);
            return hashCode.ToHashCode();
        }

        /// <summary>
        /// To validate all properties of the instance
        /// </summary>
        /// <param name="validationContext">Validation context</param>
        /// <returns>Validation Result</returns>
        IEnumerable<ValidationResult> IValidatableObject.Validate(ValidationContext validationContext)
        {
            // No rules are checked, so every instance passes validation, including one with all
            // fields unset.
            yield break;
        }
    }
}
