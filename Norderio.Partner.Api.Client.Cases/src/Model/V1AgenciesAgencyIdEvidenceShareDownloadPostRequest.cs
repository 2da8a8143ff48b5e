using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Norderio.Partner.Api.Client.Cases.Model
{
    /// <summary>
    /// Request to create an evidence share download.
    /// </summary>
    [DataContract(Name = "V1AgenciesAgencyIdEvidenceShareDownloadPostRequest")]
    public class V1AgenciesAgencyIdEvidenceShareDownloadPostRequest
    {
    }
}
