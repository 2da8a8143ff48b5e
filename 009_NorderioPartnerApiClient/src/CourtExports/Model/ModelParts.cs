using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Text.Json;
using Norderio.Partner.Api.Client.Shared;

// The halves these model pieces lack: their validation and the System.Text.Json converters their attributes name.
namespace Norderio.Partner.Api.Client.CourtExports.Model
{
    public partial class CourtExportCounts
    {
        /// <summary>
        /// To validate all properties of the instance
        /// </summary>
        IEnumerable<ValidationResult> IValidatableObject.Validate(ValidationContext validationContext)
        {
            yield break;
        }
    }

    public partial class CourtExportCountsData
    {
        /// <summary>
        /// To validate all properties of the instance
        /// </summary>
        IEnumerable<ValidationResult> IValidatableObject.Validate(ValidationContext validationContext)
        {
            yield break;
        }
        /// <summary>
        /// A System.Text.Json converter for <see cref="CourtExportCountsData" />.
        /// </summary>
        internal class CourtExportCountsDataJsonConverter : ModelJsonConverter<CourtExportCountsData>
        {
        }
    }

    public partial class CourtExportData
    {
        /// <summary>
        /// To validate all properties of the instance
        /// </summary>
        IEnumerable<ValidationResult> IValidatableObject.Validate(ValidationContext validationContext)
        {
            yield break;
        }
    }

    public partial class CourtExportListResponse
    {
        /// <summary>
        /// To validate all properties of the instance
        /// </summary>
        IEnumerable<ValidationResult> IValidatableObject.Validate(ValidationContext validationContext)
        {
            yield break;
        }
    }

    public partial class CourtExportRequestAttributes
    {
        /// <summary>
        /// To validate all properties of the instance
        /// </summary>
        IEnumerable<ValidationResult> IValidatableObject.Validate(ValidationContext validationContext)
        {
            yield break;
        }
    }

    public partial class CourtExportRequestAttributesData
    {
        /// <summary>
        /// To validate all properties of the instance
        /// </summary>
        IEnumerable<ValidationResult> IValidatableObject.Validate(ValidationContext validationContext)
        {
            yield break;
        }
        /// <summary>
        /// A System.Text.Json converter for <see cref="CourtExportRequestAttributesData" />.
        /// </summary>
        internal class CourtExportRequestAttributesDataJsonConverter : ModelJsonConverter<CourtExportRequestAttributesData>
        {
        }
    }

    public partial class V1AgenciesAgencyIdCourtExportsCountsGet200Response
    {
        /// <summary>
        /// To validate all properties of the instance
        /// </summary>
        IEnumerable<ValidationResult> IValidatableObject.Validate(ValidationContext validationContext)
        {
            yield break;
        }
    }

    public partial class V1AgenciesAgencyIdCourtExportsExportIdGet200Response
    {
        /// <summary>
        /// To validate all properties of the instance
        /// </summary>
        IEnumerable<ValidationResult> IValidatableObject.Validate(ValidationContext validationContext)
        {
            yield break;
        }
    }

    public partial class V1AgenciesAgencyIdCourtExportsGet200Response
    {
        /// <summary>
        /// To validate all properties of the instance
        /// </summary>
        IEnumerable<ValidationResult> IValidatableObject.Validate(ValidationContext validationContext)
        {
            yield break;
        }
    }

    public partial class V1AgenciesAgencyIdCourtExportsPostRequestData
    {
        /// <summary>
        /// To validate all properties of the instance
        /// </summary>
        IEnumerable<ValidationResult> IValidatableObject.Validate(ValidationContext validationContext)
        {
            yield break;
        }
        /// <summary>
        /// A System.Text.Json converter for <see cref="V1AgenciesAgencyIdCourtExportsPostRequestData" />.
        /// </summary>
        internal class V1AgenciesAgencyIdCourtExportsPostRequestDataJsonConverter : ModelJsonConverter<V1AgenciesAgencyIdCourtExportsPostRequestData>
        {
        }
    }

    /// <summary>
    /// A System.Text.Json converter for <see cref="V1AgenciesAgencyIdCourtExportsPostRequest" />.
    /// </summary>
    internal class V1AgenciesAgencyIdCourtExportsPostRequestJsonConverter : ModelJsonConverter<V1AgenciesAgencyIdCourtExportsPostRequest>
    {
    }

    /// <summary>
    /// A System.Text.Json converter for <see cref="CourtExportRequestAttributes.StateEnum" />: the value is its name in lower case.
    /// </summary>
    internal class StateEnumJsonConverter : System.Text.Json.Serialization.JsonConverter<CourtExportRequestAttributes.StateEnum>
    {
        public override CourtExportRequestAttributes.StateEnum Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
            => Enum.Parse<CourtExportRequestAttributes.StateEnum>(reader.GetString(), ignoreCase: true);

        public override void Write(Utf8JsonWriter writer, CourtExportRequestAttributes.StateEnum value, JsonSerializerOptions options)
            => writer.WriteStringValue(value.ToString().ToLowerInvariant());
    }
}
