using System;
using System.Threading;
using System.Threading.Tasks;
using System.Net.Mime;
using Newtonsoft.Json;
using Norderio.Partner.Api.Client.Shared;
using Norderio.Partner.Api.Client.Eforms.Model;

namespace Norderio.Partner.Api.Client.Eforms.Api
{
    public interface IDiscoverApiSync : IApiAccessor
    {
        #region Synchronous Operations
        /// <summary>
        /// Retrieve a completed form
        /// </summary>
        /// <remarks>
        /// Retrieves a completed form for the given parameters
        /// </remarks>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">Unique ID of an agency, and the primary key for the Agency table in Partner Center.</param>
        /// <param name="formId">The unique identifier for the completed form. This will be requested through the ListTemplates endpoint.</param>
        /// <param name="evidenceId">The unique identifier for the form submission itself.</param>
        /// <returns>GetCompletedForm200Response</returns>
        GetCompletedForm200Response GetCompletedForm(Guid agencyId, Guid formId, Guid evidenceId);

        /// <summary>
        /// Retrieve a completed form
        /// </summary>
        /// <remarks>
        /// Retrieves a completed form for the given parameters
        /// </remarks>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">Unique ID of an agency, and the primary key for the Agency table in Partner Center.</param>
        /// <param name="formId">The unique identifier for the completed form. This will be requested through the ListTemplates endpoint.</param>
        /// <param name="evidenceId">The unique identifier for the form submission itself.</param>
        /// <returns>ApiResponse of GetCompletedForm200Response</returns>
        ApiResponse<GetCompletedForm200Response> GetCompletedFormWithHttpInfo(Guid agencyId, Guid formId, Guid evidenceId);
        /// <summary>
        /// Retrieve a list of the completed agency forms
        /// </summary>
        /// <remarks>
        /// Retrieves a list of the completed agency forms for an individual evidence.
        /// </remarks>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="partnerId">PartnerId is the unique identifier created by Norderio.</param>
        /// <param name="evidenceId">Evidence ID is a version 4 UUID that uniquely identifies the evidence within Partner Center.</param>
        /// <returns>ListCompletedForms200Response</returns>
        ListCompletedForms200Response ListCompletedForms(Guid partnerId, Guid evidenceId);

        /// <summary>
        /// Retrieve a list of the completed agency forms
        /// </summary>
        /// <remarks>
        /// Retrieves a list of the completed agency forms for an individual evidence.
        /// </remarks>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="partnerId">PartnerId is the unique identifier created by Norderio.</param>
        /// <param name="evidenceId">Evidence ID is a version 4 UUID that uniquely identifies the evidence within Partner Center.</param>
        /// <returns>ApiResponse of ListCompletedForms200Response</returns>
        ApiResponse<ListCompletedForms200Response> ListCompletedFormsWithHttpInfo(Guid partnerId, Guid evidenceId);
        /// <summary>
        /// Retrieve a list of the available forms
        /// </summary>
        /// <remarks>
        /// Retrieves a list of the available agency forms templates
        /// </remarks>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="partnerId">PartnerId is the unique identifier created by Norderio.</param>
        /// <returns>ListTemplates200Response</returns>
        ListTemplates200Response ListTemplates(Guid partnerId);

        /// <summary>
        /// Retrieve a list of the available forms
        /// </summary>
        /// <remarks>
        /// Retrieves a list of the available agency forms templates
        /// </remarks>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="partnerId">PartnerId is the unique identifier created by Norderio.</param>
        /// <returns>ApiResponse of ListTemplates200Response</returns>
        ApiResponse<ListTemplates200Response> ListTemplatesWithHttpInfo(Guid partnerId);
        #endregion Synchronous Operations
    }

    public interface IDiscoverApiAsync : IApiAccessor
    {
        #region Asynchronous Operations
        /// <summary>
        /// Retrieve a completed form
        /// </summary>
        /// <remarks>
        /// Retrieves a completed form for the given parameters
        /// </remarks>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">Unique ID of an agency, and the primary key for the Agency table in Partner Center.</param>
        /// <param name="formId">The unique identifier for the completed form. This will be requested through the ListTemplates endpoint.</param>
        /// <param name="evidenceId">The unique identifier for the form submission itself.</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of GetCompletedForm200Response</returns>
        System.Threading.Tasks.Task<Model.GetCompletedForm200Response> GetCompletedFormAsync(Guid agencyId, Guid formId, Guid evidenceId, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Retrieve a completed form
        /// </summary>
        /// <remarks>
        /// Retrieves a completed form for the given parameters
        /// </remarks>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">Unique ID of an agency, and the primary key for the Agency table in Partner Center.</param>
        /// <param name="formId">The unique identifier for the completed form. This will be requested through the ListTemplates endpoint.</param>
        /// <param name="evidenceId">The unique identifier for the form submission itself.</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ApiResponse (GetCompletedForm200Response)</returns>
        System.Threading.Tasks.Task<ApiResponse<Model.GetCompletedForm200Response>> GetCompletedFormWithHttpInfoAsync(Guid agencyId, Guid formId, Guid evidenceId, CancellationToken cancellationToken = default(CancellationToken));
        /// <summary>
        /// Retrieve a list of the completed agency forms
        /// </summary>
        /// <remarks>
        /// Retrieves a list of the completed agency forms for an individual evidence.
        /// </remarks>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="partnerId">PartnerId is the unique identifier created by Norderio.</param>
        /// <param name="evidenceId">Evidence ID is a version 4 UUID that uniquely identifies the evidence within Partner Center.</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ListCompletedForms200Response</returns>
        System.Threading.Tasks.Task<Model.ListCompletedForms200Response> ListCompletedFormsAsync(Guid partnerId, Guid evidenceId, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Retrieve a list of the completed agency forms
        /// </summary>
        /// <remarks>
        /// Retrieves a list of the completed agency forms for an individual evidence.
        /// </remarks>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="partnerId">PartnerId is the unique identifier created by Norderio.</param>
        /// <param name="evidenceId">Evidence ID is a version 4 UUID that uniquely identifies the evidence within Partner Center.</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ApiResponse (ListCompletedForms200Response)</returns>
        System.Threading.Tasks.Task<ApiResponse<Model.ListCompletedForms200Response>> ListCompletedFormsWithHttpInfoAsync(Guid partnerId, Guid evidenceId, CancellationToken cancellationToken = default(CancellationToken));
        /// <summary>
        /// Retrieve a list of the available forms
        /// </summary>
        /// <remarks>
        /// Retrieves a list of the available agency forms templates
        /// </remarks>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="partnerId">PartnerId is the unique identifier created by Norderio.</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ListTemplates200Response</returns>
        System.Threading.Tasks.Task<Model.ListTemplates200Response> ListTemplatesAsync(Guid partnerId, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Retrieve a list of the available forms
        /// </summary>
        /// <remarks>
        /// Retrieves a list of the available agency forms templates
        /// </remarks>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="partnerId">PartnerId is the unique identifier created by Norderio.</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ApiResponse (ListTemplates200Response)</returns>
        System.Threading.Tasks.Task<ApiResponse<Model.ListTemplates200Response>> ListTemplatesWithHttpInfoAsync(Guid partnerId, CancellationToken cancellationToken = default(CancellationToken));
        #endregion Asynchronous Operations
    }

    /// <summary>
    /// Represents a collection of functions to interact with the API endpoints
    /// </summary>
    public interface IDiscoverApi : IDiscoverApiSync, IDiscoverApiAsync
    {

    }
}
