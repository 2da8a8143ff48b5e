using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Norderio.Partner.Api.Client.Evidence.Model
{
    /// <summary>
    /// V2AgenciesAgencyIdEvidenceRelationshipsCategoriesAsyncPostRequest
    /// </summary>
    [DataContract(Name = "_v2_agencies__agencyId__evidence_relationships_categories_async_post_request")]
    public partial class V2AgenciesAgencyIdEvidenceRelationshipsCategoriesAsyncPostRequest
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="V2AgenciesAgencyIdEvidenceRelationshipsCategoriesAsyncPostRequest" /> class.
        /// </summary>
        public V2AgenciesAgencyIdEvidenceRelationshipsCategoriesAsyncPostRequest() { }
    }
}
