using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Norderio.Partner.Api.Client.Evidence.Model
{
    /// <summary>
    /// ListEvidence200ResponseDataInnerRelationshipsCases
    /// </summary>
    [DataContract(Name = "ListEvidence_200_response_data_inner_relationships_cases")]
    public partial class ListEvidence200ResponseDataInnerRelationshipsCases
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ListEvidence200ResponseDataInnerRelationshipsCases" /> class.
        /// </summary>
        public ListEvidence200ResponseDataInnerRelationshipsCases() { }
    }
}
