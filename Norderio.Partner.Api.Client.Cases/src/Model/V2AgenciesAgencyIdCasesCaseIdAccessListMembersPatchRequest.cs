using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Norderio.Partner.Api.Client.Cases.Model
{
    /// <summary>
    /// Changes to members of a case access list.
    /// </summary>
    [DataContract(Name = "V2AgenciesAgencyIdCasesCaseIdAccessListMembersPatchRequest")]
    public class V2AgenciesAgencyIdCasesCaseIdAccessListMembersPatchRequest
    {
    }
}
