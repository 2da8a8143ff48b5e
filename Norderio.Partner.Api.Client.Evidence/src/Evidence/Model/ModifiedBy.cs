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
    /// ModifiedBy
    /// </summary>
    [DataContract(Name = "modifiedBy")]
    public class ModifiedBy : IEquatable<ModifiedBy>, IValidatableObject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ModifiedBy" /> class.
        /// </summary>
        [JsonConstructorAttribute]
        protected ModifiedBy() { }
        /// <summary>
        /// Initializes a new instance of the <see cref="ModifiedBy" /> class.
        /// </summary>
        /// <param name="varModifiedBy">varModifiedBy.</param>
        public ModifiedBy(NotesInnerTextNoteCreatedByActor varModifiedBy = default(NotesInnerTextNoteCreatedByActor))
        {
            this.VarModifiedBy = varModifiedBy;
        }

        /// <summary>
        /// Gets or Sets VarModifiedBy
        /// </summary>
        [DataMember(Name = "modifiedBy", EmitDefaultValue = false)]
        public NotesInnerTextNoteCreatedByActor VarModifiedBy { get; set; }

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            // The text pieces come from kj.axh by fixed numeric keys; VarModifiedBy is appended
            // through its own ToString and adds nothing when null.
            sb.Append(kj.axh(46096));
            sb.Append(kj.axh(46204)).Append(VarModifiedBy).Append(kj.axh(46186));
            sb.Append(kj.axh(46184));
            return sb.ToString();
        }

        /// <summary>
        /// Returns the JSON string presentation of the object
        /// </summary>
        /// <returns>JSON string presentation of the object</returns>
        public virtual string ToJson()
        {
            // A null VarModifiedBy is left out of the JSON because EmitDefaultValue is false,
            // giving an empty object.
            return JsonConvert.SerializeObject(this, Newtonsoft.Json.Formatting.Indented);
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="input">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object input)
        {
            return this.Equals(input as ModifiedBy);
        }

        /// <summary>
        /// Returns true if ModifiedBy instances are equal
        /// </summary>
        /// <param name="input">Instance of ModifiedBy to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(ModifiedBy input)
        {
            ModifiedBy that = input;
if (that == null)
{
                return false;
}
// A null VarModifiedBy equals only another null one; otherwise the actor's own Equals decides.
return
                    VarModifiedBy == that.VarModifiedBy ||
                    (VarModifiedBy != null &&
                    VarModifiedBy.Equals(that.VarModifiedBy));
        }



        /// <summary>
        /// Gets the hash code
        /// </summary>
        /// <returns>Hash code</returns>
        public override int GetHashCode()
        {
            // Only VarModifiedBy is hashed, matching the single field Equals compares.
            HashCode hashCode = new HashCode();
            hashCode.Add(VarModifiedBy);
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
