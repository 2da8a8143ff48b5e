using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Norderio.Partner.Api.Client.Cases.Model
{
    /// <summary>
    /// Response of removing a folder from a case.
    /// </summary>
    [DataContract(Name = "V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdDelete200Response")]
    public class V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdDelete200Response
    {
    }
}
