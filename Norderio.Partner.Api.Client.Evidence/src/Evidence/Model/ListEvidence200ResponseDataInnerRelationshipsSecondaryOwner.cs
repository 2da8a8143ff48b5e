using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Norderio.Partner.Api.Client.Evidence.Model
{
    /// <summary>
    /// ListEvidence200ResponseDataInnerRelationshipsSecondaryOwner
    /// </summary>
    [DataContract(Name = "ListEvidence_200_response_data_inner_relationships_secondaryOwner")]
    public partial class ListEvidence200ResponseDataInnerRelationshipsSecondaryOwner
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ListEvidence200ResponseDataInnerRelationshipsSecondaryOwner" /> class.
        /// </summary>
        public ListEvidence200ResponseDataInnerRelationshipsSecondaryOwner() { }
    }
}
