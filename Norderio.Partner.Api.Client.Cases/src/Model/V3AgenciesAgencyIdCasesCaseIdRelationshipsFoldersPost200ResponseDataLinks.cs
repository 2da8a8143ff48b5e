using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Norderio.Partner.Api.Client.Cases.Model
{
    /// <summary>
    /// Links of a created folder.
    /// </summary>
    [DataContract(Name = "V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersPost200ResponseDataLinks")]
    public class V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersPost200ResponseDataLinks
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersPost200ResponseDataLinks" /> class.
        /// </summary>
        [JsonConstructorAttribute]
        protected V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersPost200ResponseDataLinks() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersPost200ResponseDataLinks" /> class.
        /// </summary>
        /// <param name="self">The address of the created folder; its last path segment is the folder id.</param>
        public V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersPost200ResponseDataLinks(string self = default(string))
        {
            this.Self = self;
        }

        /// <summary>
        /// The address of the created folder; its last path segment is the folder id.
        /// </summary>
        [DataMember(Name = "self", EmitDefaultValue = false)]
        public string Self { get; set; }
    }
}
