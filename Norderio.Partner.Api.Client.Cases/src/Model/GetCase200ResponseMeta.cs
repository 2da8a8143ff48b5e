using System.Text;

namespace Norderio.Partner.Api.Client.Cases.Model {
    /// <summary>
    /// The contract name ties this class to its schema type. Newtonsoft.Json honours these
    /// DataContract and DataMember attributes, so the JSON key is "permissions". Because
    /// EmitDefaultValue is false, a null Permissions is left out of serialized output rather than
    /// written as null.
    /// </summary>
    [System.Runtime.Serialization.DataContract(Name = "GetCase_200_response_meta")]
    public class GetCase200ResponseMeta : System.IEquatable<GetCase200ResponseMeta>, System.ComponentModel.DataAnnotations.IValidatableObject {
        /// <summary>
        /// Initializes a new instance of the <see cref="GetCase200ResponseMeta" /> class.
        /// </summary>
        [Newtonsoft.Json.JsonConstructorAttribute]
        protected GetCase200ResponseMeta() { }
        /// <summary>
        /// Initializes a new instance of the <see cref="GetCase200ResponseMeta" /> class.
        /// </summary>
        /// <param name="permissions">permissions.</param>
        public GetCase200ResponseMeta(GetCase200ResponseMetaPermissions permissions = default(GetCase200ResponseMetaPermissions)) {
            // Null is accepted and is also the default. A response without permission data
            // therefore yields a Meta whose Permissions is null, and callers must check for null
            // before reading any flag.
            this.Permissions = permissions;
        }
        
        /// <summary>
        /// Gets or Sets Permissions
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "permissions", EmitDefaultValue = false)]
        public GetCase200ResponseMetaPermissions Permissions { get; set; }

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString() {
            StringBuilder sb = new StringBuilder();
            sb.Append("class GetCase200ResponseMeta {\n");
            // StringBuilder.Append with a null object appends nothing, so a missing Permissions
            // prints as an empty value after the label instead of throwing.
            sb.Append("  Permissions: ").Append(Permissions).Append("\n");
            sb.Append("}\n");
            return sb.ToString();
        }
  
        /// <summary>
        /// Returns the JSON string presentation of the object
        /// </summary>
        /// <returns>JSON string presentation of the object</returns>
        public virtual string ToJson() {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this, Newtonsoft.Json.Formatting.Indented);
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="input">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object input) {
            // The "as" cast gives null for any other type, so comparing against a non-Meta object
            // returns false through the null check below.
            return this.Equals(input as GetCase200ResponseMeta);
        }

        /// <summary>
        /// Returns true if GetCase200ResponseMeta instances are equal
        /// </summary>
        /// <param name="input">Instance of GetCase200ResponseMeta to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(GetCase200ResponseMeta input) {
            if (input == null)
                return false;

            // Reference equality covers the case where both sides are null. Otherwise the
            // comparison is delegated to the permissions object, which compares all eleven flags.
            return 
                (
                    this.Permissions == input.Permissions ||
                    (this.Permissions != null &&
                    this.Permissions.Equals(input.Permissions))
                );
        }

        /// <summary>
        /// Gets the hash code
        /// </summary>
        /// <returns>Hash code</returns>
        public override int GetHashCode() {
            System.HashCode hashCode = new System.HashCode();
            // HashCode.Add accepts null, so a Meta without permissions still hashes without error.
            hashCode.Add(this.Permissions);
            return hashCode.ToHashCode();
        }

        /// <summary>
        /// To validate all properties of the instance
        /// </summary>
        /// <param name="validationContext">Validation context</param>
        /// <returns>Validation Result</returns>
        System.Collections.Generic.IEnumerable<System.ComponentModel.DataAnnotations.ValidationResult> System.ComponentModel.DataAnnotations.IValidatableObject.Validate(System.ComponentModel.DataAnnotations.ValidationContext validationContext) {
            // There are no rules to check, so every instance is reported valid.
            yield break;
        }
    }

}
