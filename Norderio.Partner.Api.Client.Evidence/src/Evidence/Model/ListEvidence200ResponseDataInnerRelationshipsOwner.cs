using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Norderio.Partner.Api.Client.Evidence.Model
{
    /// <summary>
    /// ListEvidence200ResponseDataInnerRelationshipsOwner
    /// </summary>
    [DataContract(Name = "ListEvidence_200_response_data_inner_relationships_owner")]
    public partial class ListEvidence200ResponseDataInnerRelationshipsOwner
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ListEvidence200ResponseDataInnerRelationshipsOwner" /> class.
        /// </summary>
        public ListEvidence200ResponseDataInnerRelationshipsOwner() { }
    }
}
