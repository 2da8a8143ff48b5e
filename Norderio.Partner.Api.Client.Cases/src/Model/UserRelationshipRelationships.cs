using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Norderio.Partner.Api.Client.Cases.Model
{
    /// <summary>
    /// Relationships of a user.
    /// </summary>
    [DataContract(Name = "UserRelationshipRelationships")]
    public class UserRelationshipRelationships
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UserRelationshipRelationships" /> class.
        /// </summary>
        [JsonConstructorAttribute]
        protected UserRelationshipRelationships() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="UserRelationshipRelationships" /> class.
        /// </summary>
        /// <param name="agency">The agency of the user.</param>
        public UserRelationshipRelationships(UserRelationshipRelationshipsAgency agency = default(UserRelationshipRelationshipsAgency))
        {
            this.Agency = agency;
        }

        /// <summary>
        /// The agency of the user.
        /// </summary>
        [DataMember(Name = "agency", EmitDefaultValue = false)]
        public UserRelationshipRelationshipsAgency Agency { get; set; }
    }
}
