using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Norderio.Partner.Api.Client.Cases.Model
{
    /// <summary>
    /// Response of adding a note to a case.
    /// </summary>
    [DataContract(Name = "V2AgenciesAgencyIdCasesCaseIdRelationshipsNotePost200Response")]
    public class V2AgenciesAgencyIdCasesCaseIdRelationshipsNotePost200Response
    {
    }
}
