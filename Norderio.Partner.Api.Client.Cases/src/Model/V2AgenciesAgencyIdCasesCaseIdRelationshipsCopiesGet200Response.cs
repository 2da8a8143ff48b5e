using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Norderio.Partner.Api.Client.Cases.Model
{
    /// <summary>
    /// The copies of a case.
    /// </summary>
    [DataContract(Name = "V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesGet200Response")]
    public class V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesGet200Response
    {
    }
}
