using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Norderio.Partner.Api.Client.Evidence.Model
{
    /// <summary>
    /// V1AgenciesAgencyIdEvidenceEvidenceIdOwnerPatchRequest
    /// </summary>
    [DataContract(Name = "_v1_agencies__agencyId__evidence__evidenceId__owner_patch_request")]
    public partial class V1AgenciesAgencyIdEvidenceEvidenceIdOwnerPatchRequest
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="V1AgenciesAgencyIdEvidenceEvidenceIdOwnerPatchRequest" /> class.
        /// </summary>
        public V1AgenciesAgencyIdEvidenceEvidenceIdOwnerPatchRequest() { }
    }
}
