using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Norderio.Partner.Api.Client.Cases.Model
{
    /// <summary>
    /// Response of changing a case.
    /// </summary>
    [DataContract(Name = "V2AgenciesAgencyIdCasesCaseIdPost200Response")]
    public class V2AgenciesAgencyIdCasesCaseIdPost200Response
    {
    }
}
