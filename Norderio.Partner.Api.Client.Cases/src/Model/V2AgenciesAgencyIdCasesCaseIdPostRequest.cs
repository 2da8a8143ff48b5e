using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Norderio.Partner.Api.Client.Cases.Model
{
    /// <summary>
    /// Changes to a case.
    /// </summary>
    [DataContract(Name = "V2AgenciesAgencyIdCasesCaseIdPostRequest")]
    public class V2AgenciesAgencyIdCasesCaseIdPostRequest
    {
    }
}
