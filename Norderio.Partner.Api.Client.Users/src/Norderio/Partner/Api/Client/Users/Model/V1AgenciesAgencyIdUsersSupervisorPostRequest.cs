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
    /// V1AgenciesAgencyIdUsersSupervisorPostRequest
    /// </summary>
    [DataContract(Name = "_v1_agencies__agencyId__users_supervisor_post_request")]
    public class V1AgenciesAgencyIdUsersSupervisorPostRequest : IEquatable<V1AgenciesAgencyIdUsersSupervisorPostRequest>, IValidatableObject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="V1AgenciesAgencyIdUsersSupervisorPostRequest" /> class.
        /// </summary>
        [JsonConstructorAttribute]
        protected V1AgenciesAgencyIdUsersSupervisorPostRequest() { }
        /// <summary>
        /// Initializes a new instance of the <see cref="V1AgenciesAgencyIdUsersSupervisorPostRequest" /> class.
        /// </summary>
        /// <param name="userIds">userIds.</param>
        /// <param name="supervisorId">supervisorId.</param>
        public V1AgenciesAgencyIdUsersSupervisorPostRequest(List<Guid> userIds = default(List<Guid>), Guid supervisorId = default(Guid))
        {
            // The list is stored by reference, without copying or null checks. Mutating it later
            // changes both equality and the serialized output.
            UserIds = userIds;
            // Guid.Empty is the default here. With EmitDefaultValue = false, an empty supervisor
            // id is left out of the data-contract output rather than sent as zeros.
            SupervisorId = supervisorId;
        }

        /// <summary>
        /// Gets or Sets UserIds
        /// </summary>
        [DataMember(Name = "userIds", EmitDefaultValue = false)]
        public List<Guid> UserIds { get; set; }

        /// <summary>
        /// Gets or Sets SupervisorId
        /// </summary>
        [DataMember(Name = "supervisorId", EmitDefaultValue = false)]
        public Guid SupervisorId { get; set; }

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("class V1AgenciesAgencyIdUsersSupervisorPostRequest {\n");
            // This prints the list's type name instead of its GUIDs, because Append(object) falls
            // back to List.ToString.
            sb.Append("  UserIds: ").Append(UserIds).Append("\n");
            // A Guid prints in its default hyphenated "D" format.
            sb.Append("  SupervisorId: ").Append(SupervisorId).Append("\n");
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
            return this.Equals(input as V1AgenciesAgencyIdUsersSupervisorPostRequest);
        }

        /// <summary>
        /// Returns true if V1AgenciesAgencyIdUsersSupervisorPostRequest instances are equal
        /// </summary>
        /// <param name="input">Instance of V1AgenciesAgencyIdUsersSupervisorPostRequest to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(V1AgenciesAgencyIdUsersSupervisorPostRequest input)
        {
            if (input == null)
                return false;

            // The user lists must match element by element and in order, or both be null or the
            // same instance. Guid is a value type, so the second check repeats the == result and
            // never changes the outcome.
            return 
                (
                    this.UserIds == input.UserIds ||
                    (this.UserIds != null &&
                    input.UserIds != null &&
                    this.UserIds.SequenceEqual(input.UserIds))
                ) && 
                (
                    this.SupervisorId == input.SupervisorId ||
                    this.SupervisorId.Equals(input.SupervisorId)
                );
        }

        /// <summary>
        /// Gets the hash code
        /// </summary>
        /// <returns>Hash code</returns>
        public override int GetHashCode()
        {
            HashCode hashCode = new HashCode();
            // The list's elements are hashed in order, not its reference, so equal requests built
            // from separate but identical lists produce the same hash code.
            foreach (var userId in this.UserIds ?? [])
                hashCode.Add(userId);
            // Adding fields in a fixed order keeps the hash stable within a process. HashCode is
            // randomly seeded per process, so the value must not be persisted.
            hashCode.Add(this.SupervisorId);
            return hashCode.ToHashCode();
        }

        /// <summary>
        /// To validate all properties of the instance
        /// </summary>
        /// <param name="validationContext">Validation context</param>
        /// <returns>Validation Result</returns>
        IEnumerable<System.ComponentModel.DataAnnotations.ValidationResult> IValidatableObject.Validate(System.ComponentModel.DataAnnotations.ValidationContext validationContext)
        {
            // Validation always passes, including when the user list is null or the supervisor id
            // is Guid.Empty.
            yield break;
        }
    }

}
