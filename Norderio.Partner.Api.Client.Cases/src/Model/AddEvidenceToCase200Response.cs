using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Norderio.Partner.Api.Client.Cases.Model
{
    /// <summary>
    /// Response of adding evidence to a case.
    /// </summary>
    [DataContract(Name = "AddEvidenceToCase200Response")]
    public class AddEvidenceToCase200Response
    {
    }
}
