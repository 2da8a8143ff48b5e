using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Norderio.Partner.Api.Client.Cases.Model
{
    /// <summary>
    /// The retention to set on a case.
    /// </summary>
    [DataContract(Name = "V2AgenciesAgencyIdCasesCaseIdRetentionPatchRequest")]
    public class V2AgenciesAgencyIdCasesCaseIdRetentionPatchRequest
    {
    }
}
