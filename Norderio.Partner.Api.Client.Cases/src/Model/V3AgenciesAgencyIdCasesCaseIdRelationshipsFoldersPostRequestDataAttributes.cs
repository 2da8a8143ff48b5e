using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Norderio.Partner.Api.Client.Cases.Model
{
    /// <summary>
    /// Attributes of a folder to create.
    /// </summary>
    [DataContract(Name = "V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersPostRequestDataAttributes")]
    public class V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersPostRequestDataAttributes
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersPostRequestDataAttributes" /> class.
        /// </summary>
        [JsonConstructorAttribute]
        protected V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersPostRequestDataAttributes() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersPostRequestDataAttributes" /> class.
        /// </summary>
        /// <param name="name">The folder name.</param>
        public V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersPostRequestDataAttributes(string name = default(string))
        {
            this.Name = name;
        }

        /// <summary>
        /// The folder name.
        /// </summary>
        [DataMember(Name = "name", EmitDefaultValue = false)]
        public string Name { get; set; }
    }
}
