using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Norderio.Partner.Api.Client.Cases.Model
{
    /// <summary>
    /// The created folder.
    /// </summary>
    [DataContract(Name = "V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersPost200ResponseData")]
    public class V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersPost200ResponseData
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersPost200ResponseData" /> class.
        /// </summary>
        [JsonConstructorAttribute]
        protected V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersPost200ResponseData() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersPost200ResponseData" /> class.
        /// </summary>
        /// <param name="links">Links of the created folder.</param>
        public V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersPost200ResponseData(V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersPost200ResponseDataLinks links = default(V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersPost200ResponseDataLinks))
        {
            this.Links = links;
        }

        /// <summary>
        /// Links of the created folder.
        /// </summary>
        [DataMember(Name = "links", EmitDefaultValue = false)]
        public V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersPost200ResponseDataLinks Links { get; set; }
    }
}
