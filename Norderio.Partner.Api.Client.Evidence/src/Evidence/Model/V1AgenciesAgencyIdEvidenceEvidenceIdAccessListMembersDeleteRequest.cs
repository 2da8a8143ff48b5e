using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Norderio.Partner.Api.Client.Evidence.Model
{
    /// <summary>
    /// V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersDeleteRequest
    /// </summary>
    [DataContract(Name = "_v1_agencies__agencyId__evidence__evidenceId__access_list_members_delete_request")]
    public partial class V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersDeleteRequest
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersDeleteRequest" /> class.
        /// </summary>
        public V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersDeleteRequest() { }
    }
}
