using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Norderio.Partner.Api.Client.Evidence.Model
{
    /// <summary>
    /// V1AgenciesAgencyIdEvidenceEvidenceIdManagedMetadataPost200Response
    /// </summary>
    [DataContract(Name = "_v1_agencies__agencyId__evidence__evidenceId__managed_metadata_post_200_response")]
    public partial class V1AgenciesAgencyIdEvidenceEvidenceIdManagedMetadataPost200Response
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="V1AgenciesAgencyIdEvidenceEvidenceIdManagedMetadataPost200Response" /> class.
        /// </summary>
        public V1AgenciesAgencyIdEvidenceEvidenceIdManagedMetadataPost200Response() { }
    }
}
