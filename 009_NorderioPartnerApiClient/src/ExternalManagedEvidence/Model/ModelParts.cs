using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Text.Json;
using Norderio.Partner.Api.Client.Shared;

// The halves these model pieces lack: their validation and the System.Text.Json converters their attributes name.
namespace Norderio.Partner.Api.Client.ExternalManagedEvidence.Model
{
    public partial class V1AgenciesAgencyIdEvidenceEvidenceIdVideoOverlayMetadataTimeseriesGet200Response
    {
        /// <summary>
        /// To validate all properties of the instance
        /// </summary>
        IEnumerable<ValidationResult> IValidatableObject.Validate(ValidationContext validationContext)
        {
            yield break;
        }
    }

    public partial class V1AgenciesAgencyIdEvidenceEvidenceIdVideoOverlayMetadataTimeseriesGet200ResponseData
    {
        /// <summary>
        /// To validate all properties of the instance
        /// </summary>
        IEnumerable<ValidationResult> IValidatableObject.Validate(ValidationContext validationContext)
        {
            yield break;
        }
        /// <summary>
        /// A System.Text.Json converter for <see cref="V1AgenciesAgencyIdEvidenceEvidenceIdVideoOverlayMetadataTimeseriesGet200ResponseData" />.
        /// </summary>
        internal class V1AgenciesAgencyIdEvidenceEvidenceIdVideoOverlayMetadataTimeseriesGet200ResponseDataJsonConverter : ModelJsonConverter<V1AgenciesAgencyIdEvidenceEvidenceIdVideoOverlayMetadataTimeseriesGet200ResponseData>
        {
        }
    }
}
