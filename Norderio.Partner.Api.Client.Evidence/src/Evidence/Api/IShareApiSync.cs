using System;
using System.Linq;
using Norderio.Partner.Api.Client.Evidence.Model;
using Norderio.Partner.Api.Client.Shared;

namespace Norderio.Partner.Api.Client.Evidence.Api;

/// <summary>
/// Represents a synchronous collection of methods to interact with the API endpoints
/// </summary>
public interface IShareApiSync : IApiAccessor
{
    /// <summary>
    /// Show Members of an access list
    /// </summary>
    /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
    /// <param name="agencyId"></param>
    /// <param name="evidenceId"></param>
    /// <returns>V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response</returns>
    V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response V1AgenciesAgencyIdEvidenceEvidenceIdAccessListExternalGet(Guid agencyId, Guid evidenceId);

    /// <summary>
    /// Show Members of an access list
    /// </summary>
    /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
    /// <param name="agencyId"></param>
    /// <param name="evidenceId"></param>
    /// <returns>ApiResponse of V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response</returns>
    ApiResponse<V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response> V1AgenciesAgencyIdEvidenceEvidenceIdAccessListExternalGetWithHttpInfo(Guid agencyId, Guid evidenceId);
    /// <summary>
    /// Show Members of an access list
    /// </summary>
    /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
    /// <param name="agencyId"></param>
    /// <param name="evidenceId"></param>
    /// <returns>V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response</returns>
    V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet(Guid agencyId, Guid evidenceId);

    /// <summary>
    /// Show Members of an access list
    /// </summary>
    /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
    /// <param name="agencyId"></param>
    /// <param name="evidenceId"></param>
    /// <returns>ApiResponse of V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response</returns>
    ApiResponse<V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response> V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGetWithHttpInfo(Guid agencyId, Guid evidenceId);
    /// <summary>
    /// Deletes members from a given access list
    /// </summary>
    /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
    /// <param name="agencyId"></param>
    /// <param name="evidenceId"></param>
    /// <param name="v1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersDeleteRequest"> (optional)</param>
    /// <returns>V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response</returns>
    V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersDelete(Guid agencyId, Guid evidenceId, V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersDeleteRequest? v1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersDeleteRequest = null);

    /// <summary>
    /// Deletes members from a given access list
    /// </summary>
    /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
    /// <param name="agencyId"></param>
    /// <param name="evidenceId"></param>
    /// <param name="v1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersDeleteRequest"> (optional)</param>
    /// <returns>ApiResponse of V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response</returns>
    ApiResponse<V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response> V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersDeleteWithHttpInfo(Guid agencyId, Guid evidenceId, V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersDeleteRequest? v1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersDeleteRequest = null);
    /// <summary>
    /// Deletes external members from a given access list
    /// </summary>
    /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
    /// <param name="agencyId"></param>
    /// <param name="evidenceId"></param>
    /// <param name="v1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersExternalDeleteRequest"> (optional)</param>
    /// <returns>V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response</returns>
    V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersExternalDelete(string agencyId, string evidenceId, V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersExternalDeleteRequest? v1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersExternalDeleteRequest = null);

    /// <summary>
    /// Deletes external members from a given access list
    /// </summary>
    /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
    /// <param name="agencyId"></param>
    /// <param name="evidenceId"></param>
    /// <param name="v1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersExternalDeleteRequest"> (optional)</param>
    /// <returns>ApiResponse of V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response</returns>
    ApiResponse<V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response> V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersExternalDeleteWithHttpInfo(string agencyId, string evidenceId, V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersExternalDeleteRequest? v1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersExternalDeleteRequest = null);
    /// <summary>
    /// Add members to the access list if they haven&#39;t already been added
    /// </summary>
    /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
    /// <param name="agencyId"></param>
    /// <param name="evidenceId"></param>
    /// <param name="v1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersPostRequest"> (optional)</param>
    /// <returns>V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response</returns>
    V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersExternalPatch(string agencyId, string evidenceId, V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersPostRequest? v1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersPostRequest = null);

    /// <summary>
    /// Add members to the access list if they haven&#39;t already been added
    /// </summary>
    /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
    /// <param name="agencyId"></param>
    /// <param name="evidenceId"></param>
    /// <param name="v1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersPostRequest"> (optional)</param>
    /// <returns>ApiResponse of V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response</returns>
    ApiResponse<V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response> V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersExternalPatchWithHttpInfo(string agencyId, string evidenceId, V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersPostRequest? v1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersPostRequest = null);
    /// <summary>
    /// Add members to the access list if they haven&#39;t already been added
    /// </summary>
    /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
    /// <param name="agencyId"></param>
    /// <param name="evidenceId"></param>
    /// <param name="v1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersPostRequest"> (optional)</param>
    /// <returns>V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response</returns>
    V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersExternalPost(string agencyId, string evidenceId, V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersPostRequest? v1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersPostRequest = null);

    /// <summary>
    /// Add members to the access list if they haven&#39;t already been added
    /// </summary>
    /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
    /// <param name="agencyId"></param>
    /// <param name="evidenceId"></param>
    /// <param name="v1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersPostRequest"> (optional)</param>
    /// <returns>ApiResponse of V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response</returns>
    ApiResponse<V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response> V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersExternalPostWithHttpInfo(string agencyId, string evidenceId, V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersPostRequest? v1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersPostRequest = null);
    /// <summary>
    /// Update an access list by adding and/or removing members
    /// </summary>
    /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
    /// <param name="agencyId"></param>
    /// <param name="evidenceId"></param>
    /// <param name="v1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersPostRequest"> (optional)</param>
    /// <returns>V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response</returns>
    V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersPatch(Guid agencyId, Guid evidenceId, V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersPostRequest? v1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersPostRequest = null);

    /// <summary>
    /// Update an access list by adding and/or removing members
    /// </summary>
    /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
    /// <param name="agencyId"></param>
    /// <param name="evidenceId"></param>
    /// <param name="v1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersPostRequest"> (optional)</param>
    /// <returns>ApiResponse of V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response</returns>
    ApiResponse<V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response> V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersPatchWithHttpInfo(Guid agencyId, Guid evidenceId, V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersPostRequest? v1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersPostRequest = null);
    /// <summary>
    /// Ration member(s) to make up a new access list
    /// </summary>
    /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
    /// <param name="agencyId"></param>
    /// <param name="evidenceId"></param>
    /// <param name="v1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersPostRequest"></param>
    /// <returns>V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response</returns>
    V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersPost(Guid agencyId, Guid evidenceId, V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersPostRequest v1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersPostRequest);

    /// <summary>
    /// Ration member(s) to make up a new access list
    /// </summary>
    /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
    /// <param name="agencyId"></param>
    /// <param name="evidenceId"></param>
    /// <param name="v1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersPostRequest"></param>
    /// <returns>ApiResponse of V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response</returns>
    ApiResponse<V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response> V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersPostWithHttpInfo(Guid agencyId, Guid evidenceId, V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersPostRequest v1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersPostRequest);
    /// <summary>
    /// Show Secure Link
    /// </summary>
    /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
    /// <param name="agencyId"></param>
    /// <param name="evidenceId"></param>
    /// <returns>V1AgenciesAgencyIdEvidenceEvidenceIdSecureLinkGet200Response</returns>
    V1AgenciesAgencyIdEvidenceEvidenceIdSecureLinkGet200Response V1AgenciesAgencyIdEvidenceEvidenceIdSecureLinkGet(Guid agencyId, Guid evidenceId);

    /// <summary>
    /// Show Secure Link
    /// </summary>
    /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
    /// <param name="agencyId"></param>
    /// <param name="evidenceId"></param>
    /// <returns>ApiResponse of V1AgenciesAgencyIdEvidenceEvidenceIdSecureLinkGet200Response</returns>
    ApiResponse<V1AgenciesAgencyIdEvidenceEvidenceIdSecureLinkGet200Response> V1AgenciesAgencyIdEvidenceEvidenceIdSecureLinkGetWithHttpInfo(Guid agencyId, Guid evidenceId);
}
