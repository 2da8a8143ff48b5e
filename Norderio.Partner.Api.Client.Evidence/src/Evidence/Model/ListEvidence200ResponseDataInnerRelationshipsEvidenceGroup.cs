using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Norderio.Partner.Api.Client.Evidence.Model
{
    /// <summary>
    /// ListEvidence200ResponseDataInnerRelationshipsEvidenceGroup
    /// </summary>
    [DataContract(Name = "ListEvidence_200_response_data_inner_relationships_evidenceGroup")]
    public partial class ListEvidence200ResponseDataInnerRelationshipsEvidenceGroup
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ListEvidence200ResponseDataInnerRelationshipsEvidenceGroup" /> class.
        /// </summary>
        public ListEvidence200ResponseDataInnerRelationshipsEvidenceGroup() { }
    }
}
