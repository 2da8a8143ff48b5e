using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Norderio.Partner.Api.Client.Evidence.Model
{
    /// <summary>
    /// V1AgenciesAgencyIdEvidenceEvidenceIdSecureLinkGet200Response
    /// </summary>
    [DataContract(Name = "_v1_agencies__agencyId__evidence__evidenceId__secure_link_get_200_response")]
    public partial class V1AgenciesAgencyIdEvidenceEvidenceIdSecureLinkGet200Response
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="V1AgenciesAgencyIdEvidenceEvidenceIdSecureLinkGet200Response" /> class.
        /// </summary>
        public V1AgenciesAgencyIdEvidenceEvidenceIdSecureLinkGet200Response() { }
    }
}
