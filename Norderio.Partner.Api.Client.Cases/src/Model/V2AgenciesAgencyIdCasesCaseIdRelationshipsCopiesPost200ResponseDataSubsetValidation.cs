using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Norderio.Partner.Api.Client.Cases.Model
{
    /// <summary>
    /// Validation of the evidence subset of a case copy.
    /// </summary>
    [DataContract(Name = "V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPost200ResponseDataSubsetValidation")]
    public class V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPost200ResponseDataSubsetValidation
    {
    }
}
