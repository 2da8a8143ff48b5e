using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Norderio.Partner.Api.Client.Evidence.Model
{
    /// <summary>
    /// V1AgenciesAgencyIdEvidenceManagedMetadataPatchRequest
    /// </summary>
    [DataContract(Name = "_v1_agencies__agencyId__evidence_managed_metadata_patch_request")]
    public partial class V1AgenciesAgencyIdEvidenceManagedMetadataPatchRequest
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="V1AgenciesAgencyIdEvidenceManagedMetadataPatchRequest" /> class.
        /// </summary>
        public V1AgenciesAgencyIdEvidenceManagedMetadataPatchRequest() { }
    }
}
