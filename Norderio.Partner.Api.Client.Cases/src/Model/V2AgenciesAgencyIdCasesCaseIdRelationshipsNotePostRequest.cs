using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Norderio.Partner.Api.Client.Cases.Model
{
    /// <summary>
    /// A note to add to a case.
    /// </summary>
    [DataContract(Name = "V2AgenciesAgencyIdCasesCaseIdRelationshipsNotePostRequest")]
    public class V2AgenciesAgencyIdCasesCaseIdRelationshipsNotePostRequest
    {
    }
}
