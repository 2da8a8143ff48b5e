using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Norderio.Partner.Api.Client.Cases.Model
{
    /// <summary>
    /// The folder to create.
    /// </summary>
    [DataContract(Name = "V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersPostRequestData")]
    public class V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersPostRequestData
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersPostRequestData" /> class.
        /// </summary>
        [JsonConstructorAttribute]
        protected V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersPostRequestData() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersPostRequestData" /> class.
        /// </summary>
        /// <param name="folderObject">The resource type ("Folder").</param>
        /// <param name="attributes">The folder attributes.</param>
        /// <param name="relationships">The folder relationships.</param>
        public V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersPostRequestData(string folderObject = default(string), V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersPostRequestDataAttributes attributes = default(V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersPostRequestDataAttributes), V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersPostRequestDataRelationships relationships = default(V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersPostRequestDataRelationships))
        {
            this.FolderObject = folderObject;
            this.Attributes = attributes;
            this.Relationships = relationships;
        }

        /// <summary>
        /// The resource type ("Folder").
        /// </summary>
        [DataMember(Name = "type", EmitDefaultValue = false)]
        public string FolderObject { get; set; }

        /// <summary>
        /// The folder attributes.
        /// </summary>
        [DataMember(Name = "attributes", EmitDefaultValue = false)]
        public V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersPostRequestDataAttributes Attributes { get; set; }

        /// <summary>
        /// The folder relationships.
        /// </summary>
        [DataMember(Name = "relationships", EmitDefaultValue = false)]
        public V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersPostRequestDataRelationships Relationships { get; set; }
    }
}
