using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Norderio.Partner.Api.Client.Cases.Model
{
    /// <summary>
    /// The agency of a user.
    /// </summary>
    [DataContract(Name = "UserRelationshipRelationshipsAgency")]
    public class UserRelationshipRelationshipsAgency
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UserRelationshipRelationshipsAgency" /> class.
        /// </summary>
        [JsonConstructorAttribute]
        protected UserRelationshipRelationshipsAgency() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="UserRelationshipRelationshipsAgency" /> class.
        /// </summary>
        /// <param name="data">The agency reference.</param>
        public UserRelationshipRelationshipsAgency(UserRelationshipRelationshipsAgencyData data = default(UserRelationshipRelationshipsAgencyData))
        {
            this.Data = data;
        }

        /// <summary>
        /// The agency reference.
        /// </summary>
        [DataMember(Name = "data", EmitDefaultValue = false)]
        public UserRelationshipRelationshipsAgencyData Data { get; set; }
    }
}
