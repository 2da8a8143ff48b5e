using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Norderio.Partner.Api.Client.Cases.Model
{
    /// <summary>
    /// Request to import evidence into folders.
    /// </summary>
    [DataContract(Name = "V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersImportPostRequest")]
    public class V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersImportPostRequest
    {
    }
}
