using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Norderio.Partner.Api.Client.Cases.Model
{
    /// <summary>
    /// An agency reference.
    /// </summary>
    [DataContract(Name = "UserRelationshipRelationshipsAgencyData")]
    public class UserRelationshipRelationshipsAgencyData
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UserRelationshipRelationshipsAgencyData" /> class.
        /// </summary>
        [JsonConstructorAttribute]
        protected UserRelationshipRelationshipsAgencyData() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="UserRelationshipRelationshipsAgencyData" /> class.
        /// </summary>
        /// <param name="id">The agency identifier.</param>
        public UserRelationshipRelationshipsAgencyData(string id = default(string))
        {
            this.Id = id;
        }

        /// <summary>
        /// The agency identifier.
        /// </summary>
        [DataMember(Name = "id", EmitDefaultValue = false)]
        public string Id { get; set; }
    }
}
