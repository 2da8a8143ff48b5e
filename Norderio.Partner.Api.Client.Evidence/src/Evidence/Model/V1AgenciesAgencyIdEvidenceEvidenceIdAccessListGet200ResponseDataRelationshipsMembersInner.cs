using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Norderio.Partner.Api.Client.Evidence.Model
{
    /// <summary>
    /// V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200ResponseDataRelationshipsMembersInner
    /// </summary>
    [DataContract(Name = "_v1_agencies__agencyId__evidence__evidenceId__access_list_get_200_response_data_relationships_members_inner")]
    public partial class V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200ResponseDataRelationshipsMembersInner
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200ResponseDataRelationshipsMembersInner" /> class.
        /// </summary>
        public V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200ResponseDataRelationshipsMembersInner() { }
    }
}
