using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Norderio.Partner.Api.Client.Evidence.Model
{
    /// <summary>
    /// V2AgenciesAgencyIdEvidenceEvidenceIdEvidenceGroupPatchRequest
    /// </summary>
    [DataContract(Name = "_v2_agencies__agencyId__evidence__evidenceId__evidence_group_patch_request")]
    public partial class V2AgenciesAgencyIdEvidenceEvidenceIdEvidenceGroupPatchRequest
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="V2AgenciesAgencyIdEvidenceEvidenceIdEvidenceGroupPatchRequest" /> class.
        /// </summary>
        public V2AgenciesAgencyIdEvidenceEvidenceIdEvidenceGroupPatchRequest() { }
    }
}
