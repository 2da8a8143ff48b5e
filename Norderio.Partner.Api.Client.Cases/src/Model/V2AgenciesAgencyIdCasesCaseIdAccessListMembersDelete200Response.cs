using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Norderio.Partner.Api.Client.Cases.Model
{
    /// <summary>
    /// Response of removing members from a case access list.
    /// </summary>
    [DataContract(Name = "V2AgenciesAgencyIdCasesCaseIdAccessListMembersDelete200Response")]
    public class V2AgenciesAgencyIdCasesCaseIdAccessListMembersDelete200Response
    {
    }
}
