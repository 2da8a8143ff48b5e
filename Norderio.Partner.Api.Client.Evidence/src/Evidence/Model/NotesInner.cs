using System;
using System.Text;
using System.Linq;
using System.Runtime.Serialization;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Norderio.Partner.Api.Client.Evidence.Model {
    /// <summary>
    /// NotesInner
    /// </summary>
    [JsonConverter(typeof(NotesInnerJsonConverter))]
    [DataContract(Name = "notes_inner")]
    public class NotesInner : IEquatable<NotesInner>, IValidatableObject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="NotesInner" /> class.
        /// </summary>
        [JsonConstructorAttribute]
        protected NotesInner() { }
        /// <summary>
        /// Initializes a new instance of the <see cref="NotesInner" /> class.
        /// </summary>
        /// <param name="textNote">textNote.</param>
        public NotesInner(NotesInnerTextNote textNote = default(NotesInnerTextNote))
        {
            this.TextNote = textNote;
        }

        /// <summary>
        /// Gets or Sets TextNote
        /// </summary>
        [DataMember(Name = "textNote", EmitDefaultValue = false)]
        public NotesInnerTextNote TextNote { get; set; }

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            // The text pieces come from kj.axh by fixed numeric keys, so the output format is set
            // by those keys; changing a key changes the text for this class only.
            StringBuilder sb = new StringBuilder();
            sb.Append(kj.axh(46181));
            // TextNote is appended through its own ToString, so its nested fields appear inline; a
            // null TextNote appends nothing between the surrounding pieces.
            sb.Append(kj.axh(46161)).Append(TextNote).Append(kj.axh(46148));
            sb.Append(kj.axh(46146));
            return sb.ToString();
        }

        /// <summary>
        /// Returns the JSON string presentation of the object
        /// </summary>
        /// <returns>JSON string presentation of the object</returns>
        public virtual string ToJson()
        {
            // The converter on this class reports CanWrite as false, so Newtonsoft serializes it
            // with its default contract, and TextNote is left out when it is null because
            // EmitDefaultValue is false.
            return JsonConvert.SerializeObject(this, Newtonsoft.Json.Formatting.Indented);
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="input">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object input)
        {
            return this.Equals(input as NotesInner);
        }

        /// <summary>
        /// Returns true if NotesInner instances are equal
        /// </summary>
        /// <param name="input">Instance of NotesInner to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(NotesInner input)
        {
            NotesInner that = input;
if (that == null)
{
                return false;
}
// Two nulls count as equal through the reference check; otherwise equality is delegated to
// NotesInnerTextNote.Equals, so it compares note content rather than identity.
return
                    TextNote == that.TextNote ||
                    (TextNote != null &&
                    TextNote.Equals(that.TextNote));
        }



        /// <summary>
        /// Gets the hash code
        /// </summary>
        /// <returns>Hash code</returns>
        public override int GetHashCode()
        {
            // Hashes only TextNote, matching Equals, so equal instances give equal hash codes; a
            // null TextNote is accepted by HashCode.Add.
            HashCode hashCode = new HashCode();
            hashCode.Add(TextNote);
            return hashCode.ToHashCode();
        }

        /// <summary>
        /// To validate all properties of the instance
        /// </summary>
        /// <param name="validationContext">Validation context</param>
        /// <returns>Validation Result</returns>
        IEnumerable<System.ComponentModel.DataAnnotations.ValidationResult> IValidatableObject.Validate(ValidationContext validationContext)
        {
            // No rules are checked, so validation always succeeds for this type.
            yield break;
        }
    }
}
