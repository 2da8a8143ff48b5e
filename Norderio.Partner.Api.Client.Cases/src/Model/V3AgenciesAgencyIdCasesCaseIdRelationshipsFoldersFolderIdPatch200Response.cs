using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Norderio.Partner.Api.Client.Cases.Model
{
    /// <summary>
    /// Response of changing a folder.
    /// </summary>
    [DataContract(Name = "V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdPatch200Response")]
    public class V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdPatch200Response
    {
    }
}
