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
    /// NotesInnerTextNote
    /// </summary>
    [DataContract(Name = "notes_inner_textNote")]
    public class NotesInnerTextNote : IEquatable<NotesInnerTextNote>, IValidatableObject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="NotesInnerTextNote" /> class.
        /// </summary>
        [JsonConstructorAttribute]
        protected NotesInnerTextNote() { }
        /// <summary>
        /// Initializes a new instance of the <see cref="NotesInnerTextNote" /> class.
        /// </summary>
        /// <param name="note">note.</param>
        /// <param name="createdBy">createdBy.</param>
        public NotesInnerTextNote(string note = default(string), NotesInnerTextNoteCreatedBy createdBy = default(NotesInnerTextNoteCreatedBy))
        {
            this.Note = note;
            this.CreatedBy = createdBy;
        }

        /// <summary>
        /// Gets or Sets Note
        /// </summary>
        [DataMember(Name = "note", EmitDefaultValue = false)]
        public string Note { get; set; }

        /// <summary>
        /// Gets or Sets CreatedBy
        /// </summary>
        [DataMember(Name = "createdBy", EmitDefaultValue = false)]
        public NotesInnerTextNoteCreatedBy CreatedBy { get; set; }

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(kj.axh(46271));
            // Note is appended as is, with no quoting or escaping, so text holding line breaks
            // will break the line layout of this output.
            sb.Append(kj.axh(46243)).Append(Note).Append(kj.axh(46234));
            sb.Append(kj.axh(46232)).Append(CreatedBy).Append(kj.axh(46234));
            sb.Append(kj.axh(46218));
            return sb.ToString();
        }

        /// <summary>
        /// Returns the JSON string presentation of the object
        /// </summary>
        /// <returns>JSON string presentation of the object</returns>
        public virtual string ToJson()
        {
            // Null Note or CreatedBy is omitted from the JSON because EmitDefaultValue is false on
            // both members.
            return JsonConvert.SerializeObject(this, Newtonsoft.Json.Formatting.Indented);
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="input">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object input)
        {
            return this.Equals(input as NotesInnerTextNote);
        }

        /// <summary>
        /// Returns true if NotesInnerTextNote instances are equal
        /// </summary>
        /// <param name="input">Instance of NotesInnerTextNote to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(NotesInnerTextNote input)
        {
            NotesInnerTextNote that = input;
if (that == null)
{
                return false;
}
// Both Note and CreatedBy must match; each pair counts as equal when both are null, and Note uses
// ordinal string comparison, so case differs means unequal.
if ((
                    Note == that.Note ||
                    (Note != null &&
                    Note.Equals(that.Note))
                )
                    && 
                    (
                    CreatedBy == that.CreatedBy ||
                    (CreatedBy != null &&
                    CreatedBy.Equals(that.CreatedBy))
)
) return true;
return false;
        }



        /// <summary>
        /// Gets the hash code
        /// </summary>
        /// <returns>Hash code</returns>
        public override int GetHashCode()
        {
            // Note and CreatedBy are hashed in the same order as Equals checks them, keeping hash
            // codes consistent with equality for use as dictionary keys.
            HashCode hashCode = new HashCode();
            hashCode.Add(Note);
            hashCode.Add(CreatedBy);
            return hashCode.ToHashCode();
        }

        /// <summary>
        /// To validate all properties of the instance
        /// </summary>
        /// <param name="validationContext">Validation context</param>
        /// <returns>Validation Result</returns>
        IEnumerable<System.ComponentModel.DataAnnotations.ValidationResult> IValidatableObject.Validate(ValidationContext validationContext)
        {
            // No length or content rules apply to Note or CreatedBy, so validation always
            // succeeds.
            yield break;
        }
    }

}
