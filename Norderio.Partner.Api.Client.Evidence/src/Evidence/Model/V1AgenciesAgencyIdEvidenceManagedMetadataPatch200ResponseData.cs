using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Norderio.Partner.Api.Client.Evidence.Model
{
    /// <summary>
    /// V1AgenciesAgencyIdEvidenceManagedMetadataPatch200ResponseData
    /// </summary>
    [DataContract(Name = "_v1_agencies__agencyId__evidence_managed_metadata_patch_200_response_data")]
    public partial class V1AgenciesAgencyIdEvidenceManagedMetadataPatch200ResponseData
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="V1AgenciesAgencyIdEvidenceManagedMetadataPatch200ResponseData" /> class.
        /// </summary>
        public V1AgenciesAgencyIdEvidenceManagedMetadataPatch200ResponseData() { }
    }
}
