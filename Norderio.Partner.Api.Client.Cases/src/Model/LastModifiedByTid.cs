using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Norderio.Partner.Api.Client.Cases.Model
{
    /// <summary>
    /// Who last changed a case.
    /// </summary>
    [DataContract(Name = "LastModifiedByTid")]
    public class LastModifiedByTid
    {
    }
}
