using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Norderio.Partner.Api.Client.Cases.Model
{
    /// <summary>
    /// The evidence of a case, searched.
    /// </summary>
    [DataContract(Name = "V2AgenciesAgencyIdCaseEvidenceCasesCaseIdGet200Response")]
    public class V2AgenciesAgencyIdCaseEvidenceCasesCaseIdGet200Response
    {
    }
}
