using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Norderio.Partner.Api.Client.Cases.Model
{
    /// <summary>
    /// Response of adding or importing evidence into a folder.
    /// </summary>
    [DataContract(Name = "V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersImportPost200Response")]
    public class V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersImportPost200Response
    {
    }
}
