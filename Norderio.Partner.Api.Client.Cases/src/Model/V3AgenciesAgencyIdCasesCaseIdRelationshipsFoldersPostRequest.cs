using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Norderio.Partner.Api.Client.Cases.Model
{
    /// <summary>
    /// Request to create a folder in a case.
    /// </summary>
    [DataContract(Name = "V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersPostRequest")]
    public class V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersPostRequest
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersPostRequest" /> class.
        /// </summary>
        [JsonConstructorAttribute]
        protected V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersPostRequest() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersPostRequest" /> class.
        /// </summary>
        /// <param name="data">The folder to create.</param>
        public V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersPostRequest(V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersPostRequestData data = default(V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersPostRequestData))
        {
            this.Data = data;
        }

        /// <summary>
        /// The folder to create.
        /// </summary>
        [DataMember(Name = "data", EmitDefaultValue = false)]
        public V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersPostRequestData Data { get; set; }
    }
}
