using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Norderio.Partner.Api.Client.Cases.Model
{
    /// <summary>
    /// Relationships of a folder to create; the callers set none.
    /// </summary>
    [DataContract(Name = "V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersPostRequestDataRelationships")]
    public class V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersPostRequestDataRelationships
    {
    }
}
