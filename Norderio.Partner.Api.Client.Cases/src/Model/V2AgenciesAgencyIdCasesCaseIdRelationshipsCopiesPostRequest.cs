using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Norderio.Partner.Api.Client.Cases.Model
{
    /// <summary>
    /// Request to copy a case.
    /// </summary>
    [DataContract(Name = "V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPostRequest")]
    public class V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPostRequest
    {
    }
}
