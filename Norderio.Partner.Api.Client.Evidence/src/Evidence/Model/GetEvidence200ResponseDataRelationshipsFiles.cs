using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Norderio.Partner.Api.Client.Evidence.Model
{
    /// <summary>
    /// GetEvidence200ResponseDataRelationshipsFiles
    /// </summary>
    [DataContract(Name = "GetEvidence_200_response_data_relationships_files")]
    public partial class GetEvidence200ResponseDataRelationshipsFiles
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GetEvidence200ResponseDataRelationshipsFiles" /> class.
        /// </summary>
        [JsonConstructorAttribute]
        protected GetEvidence200ResponseDataRelationshipsFiles() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="GetEvidence200ResponseDataRelationshipsFiles" /> class.
        /// </summary>
        public GetEvidence200ResponseDataRelationshipsFiles(List<GetEvidence200ResponseDataRelationshipsFilesDataInner> data = default)
        {
            this.Data = data;
        }

        /// <summary>
        /// Gets or Sets Data
        /// </summary>
        [DataMember(Name = "data", EmitDefaultValue = false)]
        public List<GetEvidence200ResponseDataRelationshipsFilesDataInner> Data { get; set; }
    }
}
