using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Norderio.Partner.Api.Client.Cases.Model
{
    /// <summary>
    /// The evidence to un-pin on a case.
    /// </summary>
    [DataContract(Name = "V2AgenciesAgencyIdCasesCaseIdRelationshipsPinnedEvidenceDeleteRequest")]
    public class V2AgenciesAgencyIdCasesCaseIdRelationshipsPinnedEvidenceDeleteRequest
    {
    }
}
