using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Norderio.Partner.Api.Client.Cases.Model
{
    /// <summary>
    /// Response of creating a folder.
    /// </summary>
    [DataContract(Name = "V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersPost200Response")]
    public class V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersPost200Response
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersPost200Response" /> class.
        /// </summary>
        [JsonConstructorAttribute]
        protected V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersPost200Response() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersPost200Response" /> class.
        /// </summary>
        /// <param name="data">The created folder.</param>
        public V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersPost200Response(V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersPost200ResponseData data = default(V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersPost200ResponseData))
        {
            this.Data = data;
        }

        /// <summary>
        /// The created folder.
        /// </summary>
        [DataMember(Name = "data", EmitDefaultValue = false)]
        public V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersPost200ResponseData Data { get; set; }
    }
}
