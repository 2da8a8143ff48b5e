/*
 * Declares the contracts for managing an agency's users: adding or removing a supervisor,
 * uploading a users file for import, and reading the status and results of import jobs. Each
 * operation has a body-only form and a WithHttpInfo form returning ApiResponse. For the supervisor
 * calls the body-only form returns Task or void and the wrapped form returns ApiResponse<object>.
 * Every call is scoped by an agency Guid, and the job calls add a string jobId. IManageApi joins
 * the synchronous and asynchronous sets and adds nothing of its own.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Norderio.Partner.Api.Client.Shared;
using Norderio.Partner.Api.Client.Users.Model;

namespace Norderio.Partner.Api.Client.Users.Api
{
    public interface IManageApiAsync : IApiAccessor
    {
        /// <summary>
        /// The request body defaults to null, so the signature allows a delete carrying only the
        /// agency id; the same holds for the post variant below.
        /// </summary>
        Task V1AgenciesAgencyIdUsersSupervisorDeleteAsync(Guid agencyId, V1AgenciesAgencyIdUsersSupervisorDeleteRequest v1AgenciesAgencyIdUsersSupervisorDeleteRequest = null, CancellationToken cancellationToken = default);
        Task<ApiResponse<object>> V1AgenciesAgencyIdUsersSupervisorDeleteWithHttpInfoAsync(Guid agencyId, V1AgenciesAgencyIdUsersSupervisorDeleteRequest v1AgenciesAgencyIdUsersSupervisorDeleteRequest = null, CancellationToken cancellationToken = default);
        Task V1AgenciesAgencyIdUsersSupervisorPostAsync(Guid agencyId, V1AgenciesAgencyIdUsersSupervisorPostRequest v1AgenciesAgencyIdUsersSupervisorPostRequest = null, CancellationToken cancellationToken = default);
        Task<ApiResponse<object>> V1AgenciesAgencyIdUsersSupervisorPostWithHttpInfoAsync(Guid agencyId, V1AgenciesAgencyIdUsersSupervisorPostRequest v1AgenciesAgencyIdUsersSupervisorPostRequest = null, CancellationToken cancellationToken = default);
        /// <summary>
        /// Results are paged by a single nullable page number, unlike the agency-wide status list,
        /// which pages by limit and offset.
        /// </summary>
        Task<V4AgenciesAgencyIdUsersImportJobIdResultsGet200Response> V4AgenciesAgencyIdUsersImportJobIdResultsGetAsync(Guid agencyId, string jobId, int? page = default, CancellationToken cancellationToken = default);
        Task<ApiResponse<V4AgenciesAgencyIdUsersImportJobIdResultsGet200Response>> V4AgenciesAgencyIdUsersImportJobIdResultsGetWithHttpInfoAsync(Guid agencyId, string jobId, int? page = default, CancellationToken cancellationToken = default);
        Task<V4AgenciesAgencyIdUsersImportJobIdStatusGet200Response> V4AgenciesAgencyIdUsersImportJobIdStatusGetAsync(Guid agencyId, string jobId, CancellationToken cancellationToken = default);
        Task<ApiResponse<V4AgenciesAgencyIdUsersImportJobIdStatusGet200Response>> V4AgenciesAgencyIdUsersImportJobIdStatusGetWithHttpInfoAsync(Guid agencyId, string jobId, CancellationToken cancellationToken = default);
        /// <summary>
        /// Both flags are nullable, so each can be true, false or left unset. The users file is
        /// also optional and defaults to null.
        /// </summary>
        Task<V4AgenciesAgencyIdUsersImportPost200Response> V4AgenciesAgencyIdUsersImportPostAsync(Guid agencyId, bool? synchronize = default, bool? synchronizeEvidenceGroups = default, FileParameter usersFile = null, CancellationToken cancellationToken = default);
        Task<ApiResponse<V4AgenciesAgencyIdUsersImportPost200Response>> V4AgenciesAgencyIdUsersImportPostWithHttpInfoAsync(Guid agencyId, bool? synchronize = default, bool? synchronizeEvidenceGroups = default, FileParameter usersFile = null, CancellationToken cancellationToken = default);
        /// <summary>
        /// Lists import statuses across the whole agency, unlike the jobId calls, which target one
        /// job.
        /// </summary>
        Task<V4AgenciesAgencyIdUsersImportStatusGet200Response> V4AgenciesAgencyIdUsersImportStatusGetAsync(Guid agencyId, int? limit = default, int? offset = default, CancellationToken cancellationToken = default);
        Task<ApiResponse<V4AgenciesAgencyIdUsersImportStatusGet200Response>> V4AgenciesAgencyIdUsersImportStatusGetWithHttpInfoAsync(Guid agencyId, int? limit = default, int? offset = default, CancellationToken cancellationToken = default);
    }

    public interface IManageApiSync : IApiAccessor
    {
        /// <summary>
        /// The synchronous methods mirror the twelve asynchronous ones one for one, with the same
        /// parameters minus the CancellationToken.
        /// </summary>
        void V1AgenciesAgencyIdUsersSupervisorDelete(Guid agencyId, V1AgenciesAgencyIdUsersSupervisorDeleteRequest v1AgenciesAgencyIdUsersSupervisorDeleteRequest = null);
        ApiResponse<object> V1AgenciesAgencyIdUsersSupervisorDeleteWithHttpInfo(Guid agencyId, V1AgenciesAgencyIdUsersSupervisorDeleteRequest v1AgenciesAgencyIdUsersSupervisorDeleteRequest = null);
        void V1AgenciesAgencyIdUsersSupervisorPost(Guid agencyId, V1AgenciesAgencyIdUsersSupervisorPostRequest v1AgenciesAgencyIdUsersSupervisorPostRequest = null);
        ApiResponse<object> V1AgenciesAgencyIdUsersSupervisorPostWithHttpInfo(Guid agencyId, V1AgenciesAgencyIdUsersSupervisorPostRequest v1AgenciesAgencyIdUsersSupervisorPostRequest = null);
        V4AgenciesAgencyIdUsersImportJobIdResultsGet200Response V4AgenciesAgencyIdUsersImportJobIdResultsGet(Guid agencyId, string jobId, int? page = default);
        ApiResponse<V4AgenciesAgencyIdUsersImportJobIdResultsGet200Response> V4AgenciesAgencyIdUsersImportJobIdResultsGetWithHttpInfo(Guid agencyId, string jobId, int? page = default);
        V4AgenciesAgencyIdUsersImportJobIdStatusGet200Response V4AgenciesAgencyIdUsersImportJobIdStatusGet(Guid agencyId, string jobId);
        ApiResponse<V4AgenciesAgencyIdUsersImportJobIdStatusGet200Response> V4AgenciesAgencyIdUsersImportJobIdStatusGetWithHttpInfo(Guid agencyId, string jobId);
        V4AgenciesAgencyIdUsersImportPost200Response V4AgenciesAgencyIdUsersImportPost(Guid agencyId, bool? synchronize = default, bool? synchronizeEvidenceGroups = default, FileParameter usersFile = null);
        ApiResponse<V4AgenciesAgencyIdUsersImportPost200Response> V4AgenciesAgencyIdUsersImportPostWithHttpInfo(Guid agencyId, bool? synchronize = default, bool? synchronizeEvidenceGroups = default, FileParameter usersFile = null);
        V4AgenciesAgencyIdUsersImportStatusGet200Response V4AgenciesAgencyIdUsersImportStatusGet(Guid agencyId, int? limit = default, int? offset = default);
        ApiResponse<V4AgenciesAgencyIdUsersImportStatusGet200Response> V4AgenciesAgencyIdUsersImportStatusGetWithHttpInfo(Guid agencyId, int? limit = default, int? offset = default);
    }

    /// <summary>
    /// Represents a collection of functions to interact with the API endpoints
    /// </summary>
    public interface IManageApi : IManageApiSync, IManageApiAsync
    {
    }
}
