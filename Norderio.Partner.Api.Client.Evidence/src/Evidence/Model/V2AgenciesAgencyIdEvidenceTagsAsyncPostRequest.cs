using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Norderio.Partner.Api.Client.Evidence.Model
{
    /// <summary>
    /// V2AgenciesAgencyIdEvidenceTagsAsyncPostRequest
    /// </summary>
    [DataContract(Name = "_v2_agencies__agencyId__evidence_tags_async_post_request")]
    public partial class V2AgenciesAgencyIdEvidenceTagsAsyncPostRequest
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="V2AgenciesAgencyIdEvidenceTagsAsyncPostRequest" /> class.
        /// </summary>
        public V2AgenciesAgencyIdEvidenceTagsAsyncPostRequest() { }
    }
}
