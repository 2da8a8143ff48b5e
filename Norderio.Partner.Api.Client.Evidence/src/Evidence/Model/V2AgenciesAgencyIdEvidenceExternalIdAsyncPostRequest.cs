using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Norderio.Partner.Api.Client.Evidence.Model
{
    /// <summary>
    /// V2AgenciesAgencyIdEvidenceExternalIdAsyncPostRequest
    /// </summary>
    [DataContract(Name = "_v2_agencies__agencyId__evidence_external_id_async_post_request")]
    public partial class V2AgenciesAgencyIdEvidenceExternalIdAsyncPostRequest
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="V2AgenciesAgencyIdEvidenceExternalIdAsyncPostRequest" /> class.
        /// </summary>
        public V2AgenciesAgencyIdEvidenceExternalIdAsyncPostRequest() { }
    }
}
