using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Norderio.Partner.Api.Client.Evidence.Model
{
    /// <summary>
    /// ListEvidence200ResponseDataInnerRelationshipsThumbnails
    /// </summary>
    [DataContract(Name = "ListEvidence_200_response_data_inner_relationships_thumbnails")]
    public partial class ListEvidence200ResponseDataInnerRelationshipsThumbnails
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ListEvidence200ResponseDataInnerRelationshipsThumbnails" /> class.
        /// </summary>
        public ListEvidence200ResponseDataInnerRelationshipsThumbnails() { }
    }
}
