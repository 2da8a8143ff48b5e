/*
 * Models a group resource with type, id and attributes fields, and is one of the types the
 * included-array wrapper can hold. Newtonsoft creates it through the protected parameterless
 * constructor and assigns the three properties by their JSON keys, while the public constructor
 * defaults each of them to null. Equals compares all three fields and GetHashCode mixes the same
 * three, so instances in sets or used as dictionary keys match by value rather than by reference.
 */
namespace Norderio.Partner.Api.Client.Users.Model
{
    [System.Runtime.Serialization.DataContract(Name = "group")]
    public class Group : System.IEquatable<Group>, System.ComponentModel.DataAnnotations.IValidatableObject
    {
        /// <summary>
        /// Marked for Newtonsoft so that deserialization does not call the public constructor with
        /// defaults; the properties are then set from the JSON.
        /// </summary>
        [Newtonsoft.Json.JsonConstructorAttribute]
        protected Group() { }
        public Group(string type = default(string), string id = default(string), GroupAttributes attributes = default(GroupAttributes))
        {
            this.Type = type;
            this.Id = id;
            this.Attributes = attributes;
        }
        /// <summary>
        /// Each DataMember name gives the JSON key, and a null property is omitted when
        /// serializing.
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "type", EmitDefaultValue = false)]
        public string Type { get; set; }
        [System.Runtime.Serialization.DataMember(Name = "id", EmitDefaultValue = false)]
        public string Id { get; set; }

        [System.Runtime.Serialization.DataMember(Name = "attributes", EmitDefaultValue = false)]
        public GroupAttributes Attributes { get; set; }
        public override string ToString()
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            sb.Append("class Group {\n");
            sb.Append("  Type: ").Append(Type).Append("\n");
            sb.Append("  Id: ").Append(Id).Append("\n");
            sb.Append("  Attributes: ").Append(Attributes).Append("\n");
            sb.Append("}\n");
            return sb.ToString();
        }
        public virtual string ToJson()
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this, Newtonsoft.Json.Formatting.Indented);
        }
        public override bool Equals(object input)
        {
            return this.Equals(input as Group);
        }
        public bool Equals(Group input)
        {
            if (input == null)
            {
                return false;
            }
            // Each field counts as equal when both sides are null or the same reference, or when
            // the left value's Equals accepts the right one. All three fields must match, so a
            // Group with a null id equals another Group only if that id is also null.
            return
                (
                    this.Type == input.Type ||
                    (this.Type != null &&
                    this.Type.Equals(input.Type))
                ) &&
                (
                    this.Id == input.Id ||
                    (this.Id != null &&
                    this.Id.Equals(input.Id))
                ) &&
                (
                    this.Attributes == input.Attributes ||
                    (this.Attributes != null &&
                    this.Attributes.Equals(input.Attributes))
                );
        }
        /// <summary>
        /// Hashes the same fields that Equals compares, in the same order.
        /// </summary>
        public override int GetHashCode()
        {
            System.HashCode hash = new System.HashCode();
            hash.Add(this.Type);
            hash.Add(this.Id);
            hash.Add(this.Attributes);
            return hash.ToHashCode();
        }
        System.Collections.Generic.IEnumerable<System.ComponentModel.DataAnnotations.ValidationResult> System.ComponentModel.DataAnnotations.IValidatableObject.Validate(System.ComponentModel.DataAnnotations.ValidationContext validationContext)
        {
            // No rules are checked, so validation yields an empty result.
            yield break;
        }
    }

}
