using System;
using System.Text;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using Norderio.Partner.Api.Client;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Linq;

namespace Norderio.Partner.Api.Client.Users.Model
{
    /// <summary>
    /// V1AgenciesAgencyIdUsersSupervisorDeleteRequest
    /// </summary>
    [DataContract(Name = "_v1_agencies__agencyId__users_supervisor_delete_request")]
    public class V1AgenciesAgencyIdUsersSupervisorDeleteRequest : IEquatable<V1AgenciesAgencyIdUsersSupervisorDeleteRequest>, IValidatableObject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="V1AgenciesAgencyIdUsersSupervisorDeleteRequest" /> class.
        /// </summary>
        [JsonConstructorAttribute]
        protected V1AgenciesAgencyIdUsersSupervisorDeleteRequest() { }
        /// <summary>
        /// Initializes a new instance of the <see cref="V1AgenciesAgencyIdUsersSupervisorDeleteRequest" /> class.
        /// </summary>
        /// <param name="userIds">userIds.</param>
        public V1AgenciesAgencyIdUsersSupervisorDeleteRequest(List<Guid> userIds = default(List<Guid>))
        {
            // The list is kept by reference, so callers who mutate it afterwards change this
            // request and its hash code. A null default means "userIds" is omitted when
            // serialized.
            UserIds = userIds;
        }

        /// <summary>
        /// Gets or Sets UserIds
        /// </summary>
        [DataMember(Name = "userIds", EmitDefaultValue = false)]
        public List<Guid> UserIds { get; set; }

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("class V1AgenciesAgencyIdUsersSupervisorDeleteRequest {\n");
            // StringBuilder.Append(object) calls the list's ToString, which prints the type name
            // and not the GUIDs. A null list appends nothing.
            sb.Append("  UserIds: ").Append(UserIds).Append("\n");
            sb.Append("}\n");
            return sb.ToString();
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
            // A null argument or an argument of a different type becomes null under "as", so the
            // typed overload returns false for both.
            return this.Equals(input as V1AgenciesAgencyIdUsersSupervisorDeleteRequest);
        }

        /// <summary>
        /// Returns true if V1AgenciesAgencyIdUsersSupervisorDeleteRequest instances are equal
        /// </summary>
        /// <param name="input">Instance of V1AgenciesAgencyIdUsersSupervisorDeleteRequest to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(V1AgenciesAgencyIdUsersSupervisorDeleteRequest input)
        {
            if (input == null)
                return false;

            // Two null lists are equal, and the same list instance is equal to itself. Otherwise
            // the GUIDs must match in both order and count, so [a,b] and [b,a] are not equal.
            return 
                (
                    this.UserIds == input.UserIds ||
                    (this.UserIds != null &&
                    input.UserIds != null &&
                    this.UserIds.SequenceEqual(input.UserIds))
                );
        }

        /// <summary>
        /// Gets the hash code
        /// </summary>
        /// <returns>Hash code</returns>
        public override int GetHashCode()
        {
            HashCode hashCode = new HashCode();
            // The hash uses the list's contents in order, not its reference, so two requests holding
            // different lists with the same GUIDs hash alike when used as dictionary keys.
            foreach (var userId in this.UserIds ?? [])
                hashCode.Add(userId);
            return hashCode.ToHashCode();
        }

        /// <summary>
        /// To validate all properties of the instance
        /// </summary>
        /// <param name="validationContext">Validation context</param>
        /// <returns>Validation Result</returns>
        IEnumerable<System.ComponentModel.DataAnnotations.ValidationResult> IValidatableObject.Validate(System.ComponentModel.DataAnnotations.ValidationContext validationContext)
        {
            // No rules are checked, so validation always succeeds, even when the list is null or
            // empty.
            yield break;
        }
    }

}
