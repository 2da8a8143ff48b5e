/*
 * Sends an asynchronous POST for one agency and case, carrying a request body, and returns the
 * full ApiResponse. The body is checked first. RequestOptions then gets content-type and accept
 * headers, two path parameters and an optional token header. These options go to
 * AsynchronousClient.PostAsync together with the shared Configuration. After the await,
 * ExceptionFactory, if set, may turn the response into a thrown exception.
 */
namespace Norderio.Partner.Api.Client.Cases.Api;
public partial class ManageApi : System.IDisposable, IManageApi, IManageApiSync, Norderio.Partner.Api.Client.Shared.IApiAccessor, IManageApiAsync {
    public async System.Threading.Tasks.Task<Norderio.Partner.Api.Client.Shared.ApiResponse<Norderio.Partner.Api.Client.Cases.Model.V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersPost200Response>> V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersPostWithHttpInfoAsync(Norderio.Partner.Api.Client.Cases.Model.V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersPostRequest v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersPostRequest, System.Guid agencyId, System.Guid caseId, System.Threading.CancellationToken cancellationToken = default) {
        System.Runtime.CompilerServices.ConfiguredTaskAwaitable<Norderio.Partner.Api.Client.Shared.ApiResponse<Norderio.Partner.Api.Client.Cases.Model.V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersPost200Response>> task;
        // A null body is rejected here with status 400, before any options are built, so no
        // request is sent.
        if ((v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersPostRequest == null ? 0 : 1) == 0) {
            string message = jg.ard(52933);
            throw new Norderio.Partner.Api.Client.Shared.ApiException(400, message);
        }
        Norderio.Partner.Api.Client.Shared.RequestOptions requestOptions = new Norderio.Partner.Api.Client.Shared.RequestOptions {};
        // Both candidate lists hold the same single value. When a ClientUtils selector returns
        // null, the matching header is left out.
        string[] contentTypes = new string[]{jg.ard(52652)};
        string[] accepts = new string[]{jg.ard(52652)};
        string localVarHttpContentType = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderContentType(contentTypes);
        if ((localVarHttpContentType != null ? 0 : 1) == 0) {
            requestOptions.HeaderParameters.Add(jg.ard(52671), localVarHttpContentType);
        }
        string localVarHttpHeaderAccept = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderAccept(accepts);
        if ((localVarHttpHeaderAccept != null ? 0 : 1) == 0) {
            requestOptions.HeaderParameters.Add(jg.ard(52610), localVarHttpHeaderAccept);
        }
        // Each Guid is turned into a string by ParameterToString with a null second argument. It
        // is stored under a key for the path template passed to PostAsync.
        requestOptions.PathParameters.Add(jg.ard(52619), Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(agencyId, null));
        requestOptions.PathParameters.Add(jg.ard(52626), Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(caseId, null));
        requestOptions.Data = v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersPostRequest;
        // The token header is added only when Configuration.AccessToken is non-empty and no entry
        // under that key exists yet. Its value is a fixed prefix joined to the token.
        if ((string.IsNullOrEmpty(this.Configuration.AccessToken) ? 0 : (requestOptions.HeaderParameters.ContainsKey(jg.ard(52635)) ? 0 : 1)) != 0) {
            requestOptions.HeaderParameters.Add(jg.ard(52635), jg.ard(52713) + this.Configuration.AccessToken);
        }
        // The cancellationToken goes through to the client. ConfigureAwait(false) lets the
        // continuation run off the captured synchronization context.
        task = this.AsynchronousClient.PostAsync<Norderio.Partner.Api.Client.Cases.Model.V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersPost200Response>(jg.ard(52721), requestOptions, this.Configuration, cancellationToken).ConfigureAwait(continueOnCapturedContext: false);
        Norderio.Partner.Api.Client.Shared.ApiResponse<Norderio.Partner.Api.Client.Cases.Model.V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersPost200Response> apiResponse = await task;
        // ExceptionFactory gets an operation name and the response. A non-null result is thrown. A
        // null result, or no factory at all, returns the response as received.
        if ((this.ExceptionFactory != null ? 0 : 1) == 0) {
            System.Exception exception = this.ExceptionFactory(jg.ard(52276), apiResponse);
            if ((exception != null ? 0 : 1) == 0) {
                throw exception;
            }
        }
        return apiResponse;
    }
}
