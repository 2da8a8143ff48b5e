using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Norderio.Partner.Api.Client.Cases.Model
{
    /// <summary>
    /// Where a folder is moved to.
    /// </summary>
    [DataContract(Name = "V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdMovePutRequest")]
    public class V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdMovePutRequest
    {
    }
}
