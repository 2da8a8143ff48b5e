using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Text.Json;
using Norderio.Partner.Api.Client.Shared;

// The halves these model pieces lack: their validation and the System.Text.Json converters their attributes name.
namespace Norderio.Partner.Api.Client.Evidence.Model
{
    public partial class EvidenceProgress
    {
        /// <summary>
        /// To validate all properties of the instance
        /// </summary>
        IEnumerable<ValidationResult> IValidatableObject.Validate(ValidationContext validationContext)
        {
            yield break;
        }
    }

    public partial class StrWithTz
    {
        /// <summary>
        /// To validate all properties of the instance
        /// </summary>
        IEnumerable<ValidationResult> IValidatableObject.Validate(ValidationContext validationContext)
        {
            yield break;
        }
    }

    public partial class V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response
    {
        /// <summary>
        /// To validate all properties of the instance
        /// </summary>
        IEnumerable<ValidationResult> IValidatableObject.Validate(ValidationContext validationContext)
        {
            yield break;
        }
    }

    public partial class V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200ResponseData
    {
        /// <summary>
        /// To validate all properties of the instance
        /// </summary>
        IEnumerable<ValidationResult> IValidatableObject.Validate(ValidationContext validationContext)
        {
            yield break;
        }
        /// <summary>
        /// A System.Text.Json converter for <see cref="V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200ResponseData" />.
        /// </summary>
        internal class V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200ResponseDataJsonConverter : ModelJsonConverter<V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200ResponseData>
        {
        }
    }

    public partial class V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200ResponseIncludedInner
    {
        /// <summary>
        /// To validate all properties of the instance
        /// </summary>
        IEnumerable<ValidationResult> IValidatableObject.Validate(ValidationContext validationContext)
        {
            yield break;
        }
    }

    public partial class V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200ResponseIncludedInnerRelationships
    {
        /// <summary>
        /// To validate all properties of the instance
        /// </summary>
        IEnumerable<ValidationResult> IValidatableObject.Validate(ValidationContext validationContext)
        {
            yield break;
        }
    }

    public partial class V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersExternalDeleteRequestData
    {
        /// <summary>
        /// To validate all properties of the instance
        /// </summary>
        IEnumerable<ValidationResult> IValidatableObject.Validate(ValidationContext validationContext)
        {
            yield break;
        }
        /// <summary>
        /// A System.Text.Json converter for <see cref="V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersExternalDeleteRequestData" />.
        /// </summary>
        internal class V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersExternalDeleteRequestDataJsonConverter : ModelJsonConverter<V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersExternalDeleteRequestData>
        {
        }
    }

    public partial class V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersExternalPostRequestData
    {
        /// <summary>
        /// To validate all properties of the instance
        /// </summary>
        IEnumerable<ValidationResult> IValidatableObject.Validate(ValidationContext validationContext)
        {
            yield break;
        }
        /// <summary>
        /// A System.Text.Json converter for <see cref="V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersExternalPostRequestData" />.
        /// </summary>
        internal class V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersExternalPostRequestDataJsonConverter : ModelJsonConverter<V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersExternalPostRequestData>
        {
        }
    }

    public partial class V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersExternalPostRequestDataEmailsInner
    {
        /// <summary>
        /// To validate all properties of the instance
        /// </summary>
        IEnumerable<ValidationResult> IValidatableObject.Validate(ValidationContext validationContext)
        {
            yield break;
        }
    }

    public partial class V1AgenciesAgencyIdEvidenceEvidenceIdExternalIdPatchRequestData
    {
        /// <summary>
        /// To validate all properties of the instance
        /// </summary>
        IEnumerable<ValidationResult> IValidatableObject.Validate(ValidationContext validationContext)
        {
            yield break;
        }
        /// <summary>
        /// A System.Text.Json converter for <see cref="V1AgenciesAgencyIdEvidenceEvidenceIdExternalIdPatchRequestData" />.
        /// </summary>
        internal class V1AgenciesAgencyIdEvidenceEvidenceIdExternalIdPatchRequestDataJsonConverter : ModelJsonConverter<V1AgenciesAgencyIdEvidenceEvidenceIdExternalIdPatchRequestData>
        {
        }
    }

    /// <summary>
    /// A System.Text.Json converter for <see cref="V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200ResponseIncludedInnerRelationships" />.
    /// </summary>
    internal class V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200ResponseIncludedInnerRelationshipsJsonConverter : ModelJsonConverter<V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200ResponseIncludedInnerRelationships>
    {
    }

    /// <summary>
    /// A System.Text.Json converter for <see cref="V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersExternalDeleteRequest" />.
    /// </summary>
    internal class V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersExternalDeleteRequestJsonConverter : ModelJsonConverter<V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersExternalDeleteRequest>
    {
    }

    /// <summary>
    /// A System.Text.Json converter for <see cref="V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersExternalPostRequest" />.
    /// </summary>
    internal class V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersExternalPostRequestJsonConverter : ModelJsonConverter<V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersExternalPostRequest>
    {
    }

    /// <summary>
    /// A System.Text.Json converter for <see cref="V1AgenciesAgencyIdEvidenceEvidenceIdExternalIdPatchRequest" />.
    /// </summary>
    internal class V1AgenciesAgencyIdEvidenceEvidenceIdExternalIdPatchRequestJsonConverter : ModelJsonConverter<V1AgenciesAgencyIdEvidenceEvidenceIdExternalIdPatchRequest>
    {
    }

    /// <summary>
    /// A System.Text.Json converter for <see cref="V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersPostRequest" />.
    /// </summary>
    internal class V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersPostRequestJsonConverter : ModelJsonConverter<V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersPostRequest>
    {
    }

    /// <summary>
    /// A System.Text.Json converter for <see cref="V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200ResponseIncludedInner" />.
    /// </summary>
    internal class V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200ResponseIncludedInnerJsonConverter : ModelJsonConverter<V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200ResponseIncludedInner>
    {
    }

    /// <summary>
    /// A System.Text.Json converter for <see cref="V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersExternalPostRequestDataEmailsInner" />.
    /// </summary>
    internal class V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersExternalPostRequestDataEmailsInnerJsonConverter : ModelJsonConverter<V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersExternalPostRequestDataEmailsInner>
    {
    }

    /// <summary>
    /// A System.Text.Json converter for <see cref="StrWithTz" />.
    /// </summary>
    internal class StrWithTzJsonConverter : ModelJsonConverter<StrWithTz>
    {
    }

    /// <summary>
    /// A System.Text.Json converter for <see cref="V1AgenciesAgencyIdEvidenceEvidenceIdVideoOverlayMetadataTimeseriesGet200ResponseRadarValue" />.
    /// </summary>
    internal class V1AgenciesAgencyIdEvidenceEvidenceIdVideoOverlayMetadataTimeseriesGet200ResponseRadarValueJsonConverter : ModelJsonConverter<V1AgenciesAgencyIdEvidenceEvidenceIdVideoOverlayMetadataTimeseriesGet200ResponseRadarValue>
    {
    }
}
