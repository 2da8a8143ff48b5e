using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Norderio.Partner.Api.Client.Cases.Model
{
    /// <summary>
    /// Response of creating an evidence share download.
    /// </summary>
    [DataContract(Name = "V1AgenciesAgencyIdEvidenceShareDownloadPost201Response")]
    public class V1AgenciesAgencyIdEvidenceShareDownloadPost201Response
    {
    }
}
