using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Norderio.Partner.Api.Client.Evidence.Model
{
    /// <summary>
    /// GetEvidenceLatestMetadata200ResponseDataExtractionEpochsInner
    /// </summary>
    [DataContract(Name = "GetEvidenceLatestMetadata_200_response_data_extraction_epochs_inner")]
    public partial class GetEvidenceLatestMetadata200ResponseDataExtractionEpochsInner
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GetEvidenceLatestMetadata200ResponseDataExtractionEpochsInner" /> class.
        /// </summary>
        public GetEvidenceLatestMetadata200ResponseDataExtractionEpochsInner() { }
    }
}
