using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Norderio.Partner.Api.Client.Cases.Model
{
    /// <summary>
    /// Filter on the recipients a case was shared to.
    /// </summary>
    [DataContract(Name = "V2AgenciesAgencyIdCaseEvidenceCasesCaseIdGetSharedToRecipientsParameter")]
    public class V2AgenciesAgencyIdCaseEvidenceCasesCaseIdGetSharedToRecipientsParameter
    {
    }
}
