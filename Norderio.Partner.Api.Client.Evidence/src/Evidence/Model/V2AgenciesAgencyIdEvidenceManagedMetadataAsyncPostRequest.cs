using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Norderio.Partner.Api.Client.Evidence.Model
{
    /// <summary>
    /// V2AgenciesAgencyIdEvidenceManagedMetadataAsyncPostRequest
    /// </summary>
    [DataContract(Name = "_v2_agencies__agencyId__evidence_managed_metadata_async_post_request")]
    public partial class V2AgenciesAgencyIdEvidenceManagedMetadataAsyncPostRequest
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="V2AgenciesAgencyIdEvidenceManagedMetadataAsyncPostRequest" /> class.
        /// </summary>
        public V2AgenciesAgencyIdEvidenceManagedMetadataAsyncPostRequest() { }
    }
}
