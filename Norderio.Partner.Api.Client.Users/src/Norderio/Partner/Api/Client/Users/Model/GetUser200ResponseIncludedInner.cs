/*
 * Wraps one of five model types (Rank, Role, Group, Supervisor, Report) that may appear as an
 * element of the included array, and holds it as an untyped instance. Each constructor stores a
 * non-null value through the ActualInstance setter, which admits only those exact runtime types.
 * FromJson picks the concrete type by trying each in turn until Newtonsoft deserialization
 * succeeds. ToJson writes the held instance alone, so the wrapper adds no layer to the JSON. The
 * attached converter routes Newtonsoft reads and writes through these two methods, and equality
 * and hashing defer to the held instance.
 */
using Norderio.Partner.Api.Client.Shared;

namespace Norderio.Partner.Api.Client.Users.Model
{
    [Newtonsoft.Json.JsonConverter(typeof(GetUser200ResponseIncludedInnerJsonConverter))]
    [System.Runtime.Serialization.DataContract(Name = "GetUser_200_response_included_inner")]
    public class GetUser200ResponseIncludedInner : AbstractOpenAPISchema, System.IEquatable<GetUser200ResponseIncludedInner>, System.ComponentModel.DataAnnotations.IValidatableObject
    {
        /// <summary>
        /// Backing store for ActualInstance, written only through the type-checking setter.
        /// </summary>
        private object _actualInstance;
        /// <summary>
        /// Each constructor marks the wrapper as a non-nullable anyOf schema and rejects null with
        /// ArgumentException before the setter runs; the five constructors differ only in parameter
        /// type.
        /// </summary>
        public GetUser200ResponseIncludedInner(Rank actualInstance)
        {
            this.IsNullable = false;
            this.SchemaType = "anyOf";
            this.ActualInstance = actualInstance ?? throw new System.ArgumentException("Invalid instance found. Must be not null");
        }
        public GetUser200ResponseIncludedInner(Role actualInstance)
        {
            this.IsNullable = false;
            this.SchemaType = "anyOf";
            this.ActualInstance = actualInstance ?? throw new System.ArgumentException("Invalid instance found. Must be not null");
        }
        public GetUser200ResponseIncludedInner(Group actualInstance)
        {
            this.IsNullable = false;
            this.SchemaType = "anyOf";
            this.ActualInstance = actualInstance ?? throw new System.ArgumentException("Invalid instance found. Must be not null");
        }
        public GetUser200ResponseIncludedInner(Supervisor actualInstance)
        {
            this.IsNullable = false;
            this.SchemaType = "anyOf";
            this.ActualInstance = actualInstance ?? throw new System.ArgumentException("Invalid instance found. Must be not null");
        }
        public GetUser200ResponseIncludedInner(Report actualInstance)
        {
            this.IsNullable = false;
            this.SchemaType = "anyOf";
            this.ActualInstance = actualInstance ?? throw new System.ArgumentException("Invalid instance found. Must be not null");
        }
        public override object ActualInstance
        {
            get
            {
                return this._actualInstance;
            }
            set
            {
                // Compares exact runtime types, so an instance of a class derived from one of the
                // five is rejected just like an unrelated type.
                if (value.GetType() == typeof(Group))
                {
                    this._actualInstance = value;
                }
                else if (value.GetType() == typeof(Rank))
                {
                    this._actualInstance = value;
                }
                else if (value.GetType() == typeof(Report))
                {
                    this._actualInstance = value;
                }
                else if (value.GetType() == typeof(Role))
                {
                    this._actualInstance = value;
                }
                else if (value.GetType() == typeof(Supervisor))
                {
                    this._actualInstance = value;
                }
                else
                {
                    throw new System.ArgumentException("Invalid instance found. Must be one of [Rank, Role, Group, Supervisor, Report]");
                }
            }
        }
        /// <summary>
        /// Each getter casts the held instance and throws InvalidCastException when one of the
        /// other four types is held, so callers should check the type of ActualInstance first.
        /// </summary>
        public Rank GetRank()
        {
            return (Rank)this.ActualInstance;
        }
        public Role GetRole()
        {
            return (Role)this.ActualInstance;
        }
        public Group GetGroup()
        {
            return (Group)this.ActualInstance;
        }
        public Supervisor GetSupervisor()
        {
            return (Supervisor)this.ActualInstance;
        }
        public Report GetReport()
        {
            return (Report)this.ActualInstance;
        }
        public override string ToString()
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            sb.Append("class GetUser200ResponseIncludedInner {\n");
            // Appends the held instance's own ToString output, so the nested text follows that
            // type's format.
            sb.Append("  ").Append(ActualInstance).Append("\n");
            sb.Append("}\n");
            return sb.ToString();
        }
        public override string ToJson()
        {
            // Serializes only the held instance with the shared settings, so the output is the
            // plain JSON of a Group, Rank and so on, with no wrapper property.
            return Newtonsoft.Json.JsonConvert.SerializeObject(this.ActualInstance, GetUser200ResponseIncludedInner.SerializerSettings);
        }
        /// <summary>
        /// Tries Group, Rank, Report, Role and Supervisor in that order and returns the first whose
        /// deserialization raises no JsonException. For JSON that fits several types, the winner
        /// therefore depends on this order and on the shared serializer settings. Null or empty
        /// input skips the loop and returns null.
        /// </summary>
        public static GetUser200ResponseIncludedInner FromJson(string jsonString)
        {
            GetUser200ResponseIncludedInner new200ResponseIncludedInner = default(GetUser200ResponseIncludedInner);
            // The body returns or throws on its first pass, so this loop acts as a single check
            // for non-empty input.
            while (!string.IsNullOrEmpty(jsonString))
            {
                try
                {
                    new200ResponseIncludedInner = new GetUser200ResponseIncludedInner(Newtonsoft.Json.JsonConvert.DeserializeObject<Group>(jsonString, GetUser200ResponseIncludedInner.SerializerSettings));
                    return new200ResponseIncludedInner;
                }
                catch (Newtonsoft.Json.JsonException)
                {
                    // do nothing
                }
                // A JsonException means the text did not fit the previous type, so the next type
                // is tried.
                try
                {
                    new200ResponseIncludedInner = new GetUser200ResponseIncludedInner(Newtonsoft.Json.JsonConvert.DeserializeObject<Rank>(jsonString, GetUser200ResponseIncludedInner.SerializerSettings));
                    return new200ResponseIncludedInner;
                }
                catch (Newtonsoft.Json.JsonException)
                {
                    // do nothing
                }
                try
                {
                    new200ResponseIncludedInner = new GetUser200ResponseIncludedInner(Newtonsoft.Json.JsonConvert.DeserializeObject<Report>(jsonString, GetUser200ResponseIncludedInner.SerializerSettings));
                    return new200ResponseIncludedInner;
                }
                catch (Newtonsoft.Json.JsonException)
                {
                    // do nothing
                }
                try
                {
                    new200ResponseIncludedInner = new GetUser200ResponseIncludedInner(Newtonsoft.Json.JsonConvert.DeserializeObject<Role>(jsonString, GetUser200ResponseIncludedInner.SerializerSettings));
                    return new200ResponseIncludedInner;
                }
                catch (Newtonsoft.Json.JsonException)
                {
                    // do nothing
                }
                try
                {
                    new200ResponseIncludedInner = new GetUser200ResponseIncludedInner(Newtonsoft.Json.JsonConvert.DeserializeObject<Supervisor>(jsonString, GetUser200ResponseIncludedInner.SerializerSettings));
                    return new200ResponseIncludedInner;
                }
                catch (Newtonsoft.Json.JsonException)
                {
                    // do nothing
                }

                // Reached only when all five attempts threw JsonException; the message contains
                // the whole input text.
                throw new System.IO.InvalidDataException("The JSON string `" + jsonString + "` cannot be deserialized into any schema defined.");
            }
            return null;
        }
        public override bool Equals(object input)
        {
            return this.Equals(input as GetUser200ResponseIncludedInner);
        }
        public bool Equals(GetUser200ResponseIncludedInner input)
        {
            if (input == null)
            {
                return false;
            }
            // Delegates to the held instance's Equals, so two wrappers are equal when they hold
            // equal values as the held model type defines equality.
            return this.ActualInstance.Equals(input.ActualInstance);
        }
        public override int GetHashCode()
        {
            // Hashes only the held instance, which keeps it consistent with Equals.
            return System.HashCode.Combine(this.ActualInstance);
        }
        System.Collections.Generic.IEnumerable<System.ComponentModel.DataAnnotations.ValidationResult> System.ComponentModel.DataAnnotations.IValidatableObject.Validate(System.ComponentModel.DataAnnotations.ValidationContext validationContext)
        {
            // No validation rules apply, so this yields no results.
            yield break;
        }
    }
}
