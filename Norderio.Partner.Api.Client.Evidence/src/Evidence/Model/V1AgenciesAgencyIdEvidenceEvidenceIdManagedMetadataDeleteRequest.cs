using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Norderio.Partner.Api.Client.Evidence.Model
{
    /// <summary>
    /// V1AgenciesAgencyIdEvidenceEvidenceIdManagedMetadataDeleteRequest
    /// </summary>
    [DataContract(Name = "_v1_agencies__agencyId__evidence__evidenceId__managed_metadata_delete_request")]
    public partial class V1AgenciesAgencyIdEvidenceEvidenceIdManagedMetadataDeleteRequest
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="V1AgenciesAgencyIdEvidenceEvidenceIdManagedMetadataDeleteRequest" /> class.
        /// </summary>
        public V1AgenciesAgencyIdEvidenceEvidenceIdManagedMetadataDeleteRequest() { }
    }
}
