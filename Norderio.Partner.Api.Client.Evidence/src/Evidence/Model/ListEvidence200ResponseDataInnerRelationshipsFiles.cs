using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Norderio.Partner.Api.Client.Evidence.Model
{
    /// <summary>
    /// ListEvidence200ResponseDataInnerRelationshipsFiles
    /// </summary>
    [DataContract(Name = "ListEvidence_200_response_data_inner_relationships_files")]
    public partial class ListEvidence200ResponseDataInnerRelationshipsFiles
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ListEvidence200ResponseDataInnerRelationshipsFiles" /> class.
        /// </summary>
        public ListEvidence200ResponseDataInnerRelationshipsFiles() { }
    }
}
