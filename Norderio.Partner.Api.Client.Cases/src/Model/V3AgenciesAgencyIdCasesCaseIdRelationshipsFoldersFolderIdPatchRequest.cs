using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Norderio.Partner.Api.Client.Cases.Model
{
    /// <summary>
    /// Changes to a folder.
    /// </summary>
    [DataContract(Name = "V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdPatchRequest")]
    public class V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdPatchRequest
    {
    }
}
