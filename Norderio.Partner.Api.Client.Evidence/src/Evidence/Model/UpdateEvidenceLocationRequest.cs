using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Norderio.Partner.Api.Client.Evidence.Model
{
    /// <summary>
    /// UpdateEvidenceLocationRequest
    /// </summary>
    [DataContract(Name = "UpdateEvidenceLocation_request")]
    public partial class UpdateEvidenceLocationRequest
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UpdateEvidenceLocationRequest" /> class.
        /// </summary>
        public UpdateEvidenceLocationRequest() { }
    }
}
