using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Norderio.Partner.Api.Client.Evidence.Model
{
    /// <summary>
    /// Ingestion
    /// </summary>
    [DataContract(Name = "ingestion")]
    public partial class Ingestion
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Ingestion" /> class.
        /// </summary>
        public Ingestion() { }
    }
}
