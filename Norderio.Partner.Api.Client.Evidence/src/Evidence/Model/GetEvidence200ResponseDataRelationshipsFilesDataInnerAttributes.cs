using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Norderio.Partner.Api.Client.Evidence.Model
{
    /// <summary>
    /// GetEvidence200ResponseDataRelationshipsFilesDataInnerAttributes
    /// </summary>
    [DataContract(Name = "GetEvidence_200_response_data_relationships_files_data_inner_attributes")]
    public partial class GetEvidence200ResponseDataRelationshipsFilesDataInnerAttributes
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GetEvidence200ResponseDataRelationshipsFilesDataInnerAttributes" /> class.
        /// </summary>
        [JsonConstructorAttribute]
        protected GetEvidence200ResponseDataRelationshipsFilesDataInnerAttributes() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="GetEvidence200ResponseDataRelationshipsFilesDataInnerAttributes" /> class.
        /// </summary>
        public GetEvidence200ResponseDataRelationshipsFilesDataInnerAttributes(string fileType = default)
        {
            this.FileType = fileType;
        }

        /// <summary>
        /// Gets or Sets FileType
        /// </summary>
        [DataMember(Name = "fileType", EmitDefaultValue = false)]
        public string FileType { get; set; }
    }
}
