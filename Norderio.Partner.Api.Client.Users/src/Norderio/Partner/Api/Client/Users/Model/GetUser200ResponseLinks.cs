/*
 * Holds the links object of a user response, which has a single optional self string. Newtonsoft
 * builds it through the protected parameterless constructor and fills Self from the "self" key,
 * while the public constructor serves code that builds an instance directly. Equality and hashing
 * both rest on Self alone, so two instances with the same link compare equal.
 */
namespace Norderio.Partner.Api.Client.Users.Model
{
    [System.Runtime.Serialization.DataContract(Name = "GetUser_200_response_links")]
    public class GetUser200ResponseLinks : System.IEquatable<GetUser200ResponseLinks>, System.ComponentModel.DataAnnotations.IValidatableObject
    {
        [Newtonsoft.Json.JsonConstructorAttribute]
        protected GetUser200ResponseLinks() { }
        public GetUser200ResponseLinks(string self = default(string))
        {
            this.Self = self;
        }

        /// <summary>
        /// Maps to the JSON key "self"; a null value is left out of the serialized output.
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "self", EmitDefaultValue = false)]
        public string Self { get; set; }
        public override string ToString()
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            sb.Append("class GetUser200ResponseLinks {\n");
            sb.Append("  Self: ").Append(Self).Append("\n");
            sb.Append("}\n");
            return sb.ToString();
        }
        public virtual string ToJson()
        {
            // Serializes with default settings and indentation, unlike the shared settings used by
            // the anyOf wrapper.
            return Newtonsoft.Json.JsonConvert.SerializeObject(this, Newtonsoft.Json.Formatting.Indented);
        }
        public override bool Equals(object input)
        {
            return this.Equals(input as GetUser200ResponseLinks);
        }
        public bool Equals(GetUser200ResponseLinks input)
        {
            if (input == null)
            {
                return false;
            }
            // Equal when both values are null or the same reference, or when the two strings match
            // by ordinal comparison.
            return
                (
                    this.Self == input.Self ||
                    (this.Self != null &&
                    this.Self.Equals(input.Self))
                );
        }
        public override int GetHashCode()
        {
            System.HashCode hash = new System.HashCode();
            hash.Add(this.Self);
            return hash.ToHashCode();
        }
        System.Collections.Generic.IEnumerable<System.ComponentModel.DataAnnotations.ValidationResult> System.ComponentModel.DataAnnotations.IValidatableObject.Validate(System.ComponentModel.DataAnnotations.ValidationContext validationContext)
        {
            yield break;
        }
    }

}
