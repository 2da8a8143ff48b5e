using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Norderio.Partner.Api.Client.Evidence.Model
{
    /// <summary>
    /// V2IngestionAgencyAgencyIdEvidenceEvidenceIdCancelEvidencePost200Response
    /// </summary>
    [DataContract(Name = "_v2_ingestion_agency__agencyId__evidence__evidenceId__cancel_evidence_post_200_response")]
    public partial class V2IngestionAgencyAgencyIdEvidenceEvidenceIdCancelEvidencePost200Response
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="V2IngestionAgencyAgencyIdEvidenceEvidenceIdCancelEvidencePost200Response" /> class.
        /// </summary>
        public V2IngestionAgencyAgencyIdEvidenceEvidenceIdCancelEvidencePost200Response() { }
    }
}
