using System;
using Norderio.Partner.Api.Client.Shared;
using Norderio.Partner.Api.Client.Cases.Model;

namespace Norderio.Partner.Api.Client.Cases.Api
{
    /// <summary>
    /// Represents a collection of functions to interact with the API endpoints
    /// </summary>
    public interface IManageApiSync : IApiAccessor
    {
        #region Synchronous Operations
        /// <summary>
        /// Add Evidence To Case
        /// </summary>
        /// <remarks>
        /// Add evidence to a case\\n        &lt;br/&gt;    ### Permissions &amp; Propagation\\n    * You need the &#x60;update&#x60; permission for the:\\n      * &#x60;case&#x60;\\n - If &#x60;propagate-share-permissions&#x60; is &#x60;true&#x60; then you also need the &#x60;update&#x60; permission on &#x60;case&#x60; **objects** which your &#x60;case&#x60; is shared with\\n      * &#x60;user&#x60;\\n - If &#x60;propagate-share-permissions&#x60; is &#x60;true&#x60; then you also need the &#x60;read-share&#x60; and &#x60;create-share&#x60; permissions on all **child** &#x60;evidence&#x60; objects\\n - If &#x60;propagate-share-permissions&#x60; is &#x60;false&#x60; then you need to provide a user &#x60;id&#x60; for the following users/groups receiving access and `permission-source-case-user-id` for propagation of `your own` user/group permissions\\n * &#x60;access-group&#x60;\\n - If &#x60;propagate-share-permissions&#x60; is &#x60;true&#x60; then you also need the &#x60;read-share&#x60; and &#x60;create-share&#x60; permissions on all **child** &#x60;evidence&#x60; objects\\n - If &#x60;propagate-share-permissions&#x60; is &#x60;false&#x60; then you need to provide a group &#x60;id&#x60; for the following users/groups receiving access and `permission-source-case-user-id` for propagation of `your own` user/group permissions\\n * &#x60;evidence&#x60;\\n - You need &#x60;read-share&#x60; and &#x60;create-share&#x60; permissions on evidence you want to add.
        /// </remarks>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The 36 character &#x60;id&#x60; of the agency resource. Also called the agency id.</param>
        /// <param name="caseId">The 36 character &#x60;id&#x60; returned when creating a case.</param>
        /// <param name="addEvidenceToCaseRequest">The JSON:API compliant content of `evidence`, `user` and `access-group` data you would like to share alongside your evidence. Note: evidence can only be shared with a &#x60;Viewer&#x60; level access and if your permission source has higher privileges users receiving share will have them propagated as well. (optional)</param>
        /// <returns>AddEvidenceToCase200Response</returns>
        AddEvidenceToCase200Response AddEvidenceToCase(Guid agencyId, Guid caseId, AddEvidenceToCaseRequest? addEvidenceToCaseRequest = default(AddEvidenceToCaseRequest?));

        /// <summary>
        /// Add Evidence To Case
        /// </summary>
        /// <remarks>
        /// Add evidence to a case\\n        &lt;br/&gt;    ### Permissions &amp; Propagation\\n    * You need the &#x60;update&#x60; permission for the:\\n      * &#x60;case&#x60;\\n - If &#x60;propagate-share-permissions&#x60; is &#x60;true&#x60; then you also need the &#x60;update&#x60; permission on &#x60;case&#x60; **objects** which your &#x60;case&#x60; is shared with\\n      * &#x60;user&#x60;\\n - If &#x60;propagate-share-permissions&#x60; is &#x60;true&#x60; then you also need the &#x60;read-share&#x60; and &#x60;create-share&#x60; permissions on all **child** &#x60;evidence&#x60; objects\\n - If &#x60;propagate-share-permissions&#x60; is &#x60;false&#x60; then you need to provide a user &#x60;id&#x60; for the following users/groups receiving access and `permission-source-case-user-id` for propagation of `your own` user/group permissions\\n * &#x60;access-group&#x60;\\n - If &#x60;propagate-share-permissions&#x60; is &#x60;true&#x60; then you also need the &#x60;read-share&#x60; and &#x60;create-share&#x60; permissions on all **child** &#x60;evidence&#x60; objects\\n - If &#x60;propagate-share-permissions&#x60; is &#x60;false&#x60; then you need to provide a group &#x60;id&#x60; for the following users/groups receiving access and `permission-source-case-user-id` for propagation of `your own` user/group permissions\\n * &#x60;evidence&#x60;\\n - You need &#x60;read-share&#x60; and &#x60;create-share&#x60; permissions on evidence you want to add.
        /// </remarks>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The 36 character &#x60;id&#x60; of the agency resource. Also called the agency id.</param>
        /// <param name="caseId">The 36 character &#x60;id&#x60; returned when creating a case.</param>
        /// <param name="addEvidenceToCaseRequest">The JSON:API compliant content of `evidence`, `user` and `access-group` data you would like to share alongside your evidence. Note: evidence can only be shared with a &#x60;Viewer&#x60; level access and if your permission source has higher privileges users receiving share will have them propagated as well. (optional)</param>
        /// <returns>ApiResponse of AddEvidenceToCase200Response</returns>
        ApiResponse<AddEvidenceToCase200Response> AddEvidenceToCaseWithHttpInfo(Guid agencyId, Guid caseId, AddEvidenceToCaseRequest? addEvidenceToCaseRequest = default(AddEvidenceToCaseRequest?));
        /// <summary>
        /// Add Evidence To Folder
        /// </summary>
        /// <remarks>
        /// Add evidence to a folder
        /// </remarks>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The 36 character &#x60;id&#x60; of the agency resource. Also called the agency id.</param>
        /// <param name="caseId">The 36 character &#x60;id&#x60; returned when creating a case.</param>
        /// <param name="folderId">The 36 character &#x60;id&#x60; returned when creating a folder.</param>
        /// <param name="addEvidenceToFolderRequest">The JSON:API compliant evidence being added to case being added to folder</param>
        /// <returns>V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersImportPost200Response</returns>
        V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersImportPost200Response AddEvidenceToFolder(Guid agencyId, Guid caseId, Guid folderId, AddEvidenceToFolderRequest addEvidenceToFolderRequest);

        /// <summary>
        /// Add Evidence To Folder
        /// </summary>
        /// <remarks>
        /// Add evidence to a folder
        /// </remarks>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The 36 character &#x60;id&#x60; of the agency resource. Also called the agency id.</param>
        /// <param name="caseId">The 36 character &#x60;id&#x60; returned when creating a case.</param>
        /// <param name="folderId">The 36 character &#x60;id&#x60; returned when creating a folder.</param>
        /// <param name="addEvidenceToFolderRequest">The JSON:API compliant evidence being added to case being added to folder</param>
        /// <returns>ApiResponse of V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersImportPost200Response</returns>
        ApiResponse<V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersImportPost200Response> AddEvidenceToFolderWithHttpInfo(Guid agencyId, Guid caseId, Guid folderId, AddEvidenceToFolderRequest addEvidenceToFolderRequest);
        /// <summary>
        /// Add Evidence To Case
        /// </summary>
        /// <remarks>
        /// Add evidence to a case
        /// </remarks>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The 36 character &#x60;id&#x60; of the agency resource. Also called the agency id.</param>
        /// <param name="caseId">The 36 character &#x60;id&#x60; returned when creating a case.</param>
        /// <param name="v2AgenciesAgencyIdCasesCaseIdPostRequest">The JSON:API compliant array of evidence being added and license count to use. (optional)</param>
        /// <returns>V2AgenciesAgencyIdCasesCaseIdPost200Response</returns>
        V2AgenciesAgencyIdCasesCaseIdPost200Response V2AgenciesAgencyIdCasesCaseIdPost(Guid agencyId, Guid caseId, V2AgenciesAgencyIdCasesCaseIdPostRequest? v2AgenciesAgencyIdCasesCaseIdPostRequest = default(V2AgenciesAgencyIdCasesCaseIdPostRequest?));

        /// <summary>
        /// Add Evidence To Case
        /// </summary>
        /// <remarks>
        /// Add evidence to a case
        /// </remarks>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The 36 character &#x60;id&#x60; of the agency resource. Also called the agency id.</param>
        /// <param name="caseId">The 36 character &#x60;id&#x60; returned when creating a case.</param>
        /// <param name="v2AgenciesAgencyIdCasesCaseIdPostRequest">The JSON:API compliant array of evidence being added and license count to use. (optional)</param>
        /// <returns>ApiResponse of V2AgenciesAgencyIdCasesCaseIdPost200Response</returns>
        ApiResponse<V2AgenciesAgencyIdCasesCaseIdPost200Response> V2AgenciesAgencyIdCasesCaseIdPostWithHttpInfo(Guid agencyId, Guid caseId, V2AgenciesAgencyIdCasesCaseIdPostRequest? v2AgenciesAgencyIdCasesCaseIdPostRequest = default(V2AgenciesAgencyIdCasesCaseIdPostRequest?));
        /// <summary>
        /// Remove Evidence From Case
        /// </summary>
        /// <remarks>
        /// Remove evidence from a case
        /// </remarks>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The 36 character &#x60;id&#x60; of the agency resource. Also called the agency id.</param>
        /// <param name="caseId">The 36 character &#x60;id&#x60; returned when creating a case.</param>
        /// <param name="addEvidenceToCaseRequest">The JSON:API compliant array of evidence being removed from case (optional)</param>
        /// <returns>AddEvidenceToCase200Response</returns>
        AddEvidenceToCase200Response V2AgenciesAgencyIdCasesCaseIdRelationshipsEvidenceDelete(Guid agencyId, Guid caseId, AddEvidenceToCaseRequest? addEvidenceToCaseRequest = default(AddEvidenceToCaseRequest?));

        /// <summary>
        /// Remove Evidence From Case
        /// </summary>
        /// <remarks>
        /// Remove evidence from a case
        /// </remarks>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The 36 character &#x60;id&#x60; of the agency resource. Also called the agency id.</param>
        /// <param name="caseId">The 36 character &#x60;id&#x60; returned when creating a case.</param>
        /// <param name="addEvidenceToCaseRequest">The JSON:API compliant array of evidence being removed from case (optional)</param>
        /// <returns>ApiResponse of AddEvidenceToCase200Response</returns>
        ApiResponse<AddEvidenceToCase200Response> V2AgenciesAgencyIdCasesCaseIdRelationshipsEvidenceDeleteWithHttpInfo(Guid agencyId, Guid caseId, AddEvidenceToCaseRequest? addEvidenceToCaseRequest = default(AddEvidenceToCaseRequest?));
        /// <summary>
        /// Create Note Relationship Unpinned
        /// </summary>
        /// <remarks>
        /// Create an unpinned note for a case
        /// </remarks>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The 36 character &#x60;id&#x60; of the agency resource. Also called the agency id.</param>
        /// <param name="caseId">The 36 character &#x60;id&#x60; returned when creating a case.</param>
        /// <param name="v2AgenciesAgencyIdCasesCaseIdRelationshipsNotePostRequest">The body of the request.</param>
        /// <returns>V2AgenciesAgencyIdCasesCaseIdRelationshipsNotePost200Response</returns>
        V2AgenciesAgencyIdCasesCaseIdRelationshipsNotePost200Response V2AgenciesAgencyIdCasesCaseIdRelationshipsNotePost(Guid agencyId, Guid caseId, V2AgenciesAgencyIdCasesCaseIdRelationshipsNotePostRequest v2AgenciesAgencyIdCasesCaseIdRelationshipsNotePostRequest);

        /// <summary>
        /// Create Note Relationship Unpinned
        /// </summary>
        /// <remarks>
        /// Create an unpinned note for a case
        /// </remarks>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The 36 character &#x60;id&#x60; of the agency resource. Also called the agency id.</param>
        /// <param name="caseId">The 36 character &#x60;id&#x60; returned when creating a case.</param>
        /// <param name="v2AgenciesAgencyIdCasesCaseIdRelationshipsNotePostRequest">The body of the request.</param>
        /// <returns>ApiResponse of V2AgenciesAgencyIdCasesCaseIdRelationshipsNotePost200Response</returns>
        ApiResponse<V2AgenciesAgencyIdCasesCaseIdRelationshipsNotePost200Response> V2AgenciesAgencyIdCasesCaseIdRelationshipsNotePostWithHttpInfo(Guid agencyId, Guid caseId, V2AgenciesAgencyIdCasesCaseIdRelationshipsNotePostRequest v2AgenciesAgencyIdCasesCaseIdRelationshipsNotePostRequest);
        /// <summary>
        /// Unpin Evidence
        /// </summary>
        /// <remarks>
        /// Unpin evidence from a case
        /// </remarks>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The 36 character &#x60;id&#x60; of the agency resource. Also called the agency id.</param>
        /// <param name="caseId">The 36 character &#x60;id&#x60; returned when creating a case.</param>
        /// <param name="v2AgenciesAgencyIdCasesCaseIdRelationshipsPinnedEvidenceDeleteRequest">The JSON:API compliant array of evidence being unpinned from case</param>
        /// <returns></returns>
        void V2AgenciesAgencyIdCasesCaseIdRelationshipsPinnedEvidenceDelete(Guid agencyId, Guid caseId, V2AgenciesAgencyIdCasesCaseIdRelationshipsPinnedEvidenceDeleteRequest v2AgenciesAgencyIdCasesCaseIdRelationshipsPinnedEvidenceDeleteRequest);

        /// <summary>
        /// Unpin Evidence
        /// </summary>
        /// <remarks>
        /// Unpin evidence from a case
        /// </remarks>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The 36 character &#x60;id&#x60; of the agency resource. Also called the agency id.</param>
        /// <param name="caseId">The 36 character &#x60;id&#x60; returned when creating a case.</param>
        /// <param name="v2AgenciesAgencyIdCasesCaseIdRelationshipsPinnedEvidenceDeleteRequest">The JSON:API compliant array of evidence being unpinned from case</param>
        /// <returns>ApiResponse of Object(void)</returns>
        ApiResponse<object> V2AgenciesAgencyIdCasesCaseIdRelationshipsPinnedEvidenceDeleteWithHttpInfo(Guid agencyId, Guid caseId, V2AgenciesAgencyIdCasesCaseIdRelationshipsPinnedEvidenceDeleteRequest v2AgenciesAgencyIdCasesCaseIdRelationshipsPinnedEvidenceDeleteRequest);
        /// <summary>
        /// Pin Evidence
        /// </summary>
        /// <remarks>
        /// Pin evidence to a case
        /// </remarks>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The 36 character &#x60;id&#x60; of the agency resource. Also called the agency id.</param>
        /// <param name="caseId">The 36 character &#x60;id&#x60; returned when creating a case.</param>
        /// <param name="v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdEvidenceDeleteRequest">The JSON:API compliant array of evidence being pinned to case</param>
        /// <returns></returns>
        void V2AgenciesAgencyIdCasesCaseIdRelationshipsPinnedEvidencePost(Guid agencyId, Guid caseId, V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdEvidenceDeleteRequest v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdEvidenceDeleteRequest);

        /// <summary>
        /// Pin Evidence
        /// </summary>
        /// <remarks>
        /// Pin evidence to a case
        /// </remarks>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The 36 character &#x60;id&#x60; of the agency resource. Also called the agency id.</param>
        /// <param name="caseId">The 36 character &#x60;id&#x60; returned when creating a case.</param>
        /// <param name="v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdEvidenceDeleteRequest">The JSON:API compliant array of evidence being pinned to case</param>
        /// <returns>ApiResponse of Object(void)</returns>
        ApiResponse<object> V2AgenciesAgencyIdCasesCaseIdRelationshipsPinnedEvidencePostWithHttpInfo(Guid agencyId, Guid caseId, V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdEvidenceDeleteRequest v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdEvidenceDeleteRequest);
        /// <summary>
        /// Change Case Retention
        /// </summary>
        /// <remarks>
        /// Change a case&#39;s retention
        /// </remarks>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The 36 character &#x60;id&#x60; of the agency resource. Also called the agency id.</param>
        /// <param name="caseId">The 36 character &#x60;id&#x60; returned when creating a case.</param>
        /// <param name="v2AgenciesAgencyIdCasesCaseIdRetentionPatchRequest">The JSON:API compliant updated times for how long content in this case should be retained.</param>
        /// <returns></returns>
        void V2AgenciesAgencyIdCasesCaseIdRetentionPatch(Guid agencyId, Guid caseId, V2AgenciesAgencyIdCasesCaseIdRetentionPatchRequest v2AgenciesAgencyIdCasesCaseIdRetentionPatchRequest);

        /// <summary>
        /// Change Case Retention
        /// </summary>
        /// <remarks>
        /// Change a case&#39;s retention
        /// </remarks>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The 36 character &#x60;id&#x60; of the agency resource. Also called the agency id.</param>
        /// <param name="caseId">The 36 character &#x60;id&#x60; returned when creating a case.</param>
        /// <param name="v2AgenciesAgencyIdCasesCaseIdRetentionPatchRequest">The JSON:API compliant updated times for how long content in this case should be retained.</param>
        /// <returns>ApiResponse of Object(void)</returns>
        ApiResponse<object> V2AgenciesAgencyIdCasesCaseIdRetentionPatchWithHttpInfo(Guid agencyId, Guid caseId, V2AgenciesAgencyIdCasesCaseIdRetentionPatchRequest v2AgenciesAgencyIdCasesCaseIdRetentionPatchRequest);
        /// <summary>
        /// Create a case
        /// </summary>
        /// <remarks>
        /// Create a case\\n        &lt;br/&gt;    ### Permissions &amp; Propagation\\n    * You need the `create` permission on the following when doing `{ &quot;populate&quot;: false }`\\n      * `case`\\n    * If you are `populate`ing with evidence here are your permissions needed:\\n        * You need the `create` permissions on the following to `populate` shared objects in a case.\\n          * `evidence`\\n      * If `propagate-share-permissions` is `true`\\n          * You need the `update` permission on the following for `propagate-share-permissions` - new objects of user/group will automatically get `create` permission on all object(s) in a case that object is `shared` with.\\n            * `evidence`\\n    * If you are `populate`ing with: **users**, **access-groups** or **folders** here are your permissions needed:\\n      * You need the `create-share` permissions on the following to `populate` new users/access-groups/folders:\\n        * `case`\\n      * If `propagate-share-permissions` is `true`\\n          * case: You need the `update` permission for existing users/access-goups for `propagate-share-permissions` - new objects of user/group will automatically get `update` permission on all object(s) in a case that object is `shared` with.\\n    * If you remove case permission, the object in the case when user/group is removed:\\n      * When removing case permission of user/access-group\\n        * Objects in case will have their shared permission source removed from user/group causing permission to deactivate\\n        * For child objects in case either there are `multiple folder shares` on a child with different values of `resolve-evidence-permissions` or a child has a `unique` case permission you will be notified in the response of these children\\n          * You can access and remove case permissions for children using the rest apis defined below\\n      * When removing case sharing permissions of a folder\\n        * Objects in folder and potentially the parent folder if you remove all folders in case with `propagate-share-permissions === true`\\n          * For each object the permission you originally set for `propagate-share-permissions` will be deactivated.
        /// </remarks>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="v2AgenciesAgencyIdCasesPostRequest">The JSON:API compliant content of a case for creation.</param>
        /// <returns>V2AgenciesAgencyIdCasesPost201Response</returns>
        V2AgenciesAgencyIdCasesPost201Response V2AgenciesAgencyIdCasesPost(Guid agencyId, V2AgenciesAgencyIdCasesPostRequest v2AgenciesAgencyIdCasesPostRequest);

        /// <summary>
        /// Create a case
        /// </summary>
        /// <remarks>
        /// Create a case\\n        &lt;br/&gt;    ### Permissions &amp; Propagation\\n    * You need the `create` permission on the following when doing `{ &quot;populate&quot;: false }`\\n      * `case`\\n    * If you are `populate`ing with evidence here are your permissions needed:\\n        * You need the `create` permissions on the following to `populate` shared objects in a case.\\n          * `evidence`\\n      * If `propagate-share-permissions` is `true`\\n          * You need the `update` permission on the following for `propagate-share-permissions` - new objects of user/group will automatically get `create` permission on all object(s) in a case that object is `shared` with.\\n            * `evidence`\\n    * If you are `populate`ing with: **users**, **access-groups** or **folders** here are your permissions needed:\\n      * You need the `create-share` permissions on the following to `populate` new users/access-groups/folders:\\n        * `case`\\n      * If `propagate-share-permissions` is `true`\\n          * case: You need the `update` permission for existing users/access-goups for `propagate-share-permissions` - new objects of user/group will automatically get `update` permission on all object(s) in a case that object is `shared` with.\\n    * If you remove case permission, the object in the case when user/group is removed:\\n      * When removing case permission of user/access-group\\n        * Objects in case will have their shared permission source removed from user/group causing permission to deactivate\\n        * For child objects in case either there are `multiple folder shares` on a child with different values of `resolve-evidence-permissions` or a child has a `unique` case permission you will be notified in the response of these children\\n          * You can access and remove case permissions for children using the rest apis defined below\\n      * When removing case sharing permissions of a folder\\n        * Objects in folder and potentially the parent folder if you remove all folders in case with `propagate-share-permissions === true`\\n          * For each object the permission you originally set for `propagate-share-permissions` will be deactivated.
        /// </remarks>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="v2AgenciesAgencyIdCasesPostRequest">The JSON:API compliant content of a case for creation.</param>
        /// <returns>ApiResponse of V2AgenciesAgencyIdCasesPost201Response</returns>
        ApiResponse<V2AgenciesAgencyIdCasesPost201Response> V2AgenciesAgencyIdCasesPostWithHttpInfo(Guid agencyId, V2AgenciesAgencyIdCasesPostRequest v2AgenciesAgencyIdCasesPostRequest);
        /// <summary>
        /// Remove Folder
        /// </summary>
        /// <remarks>
        /// Remove folder from a case
        /// </remarks>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The 36 character &#x60;id&#x60; of the agency resource. Also called the agency id.</param>
        /// <param name="caseId">The 36 character &#x60;id&#x60; returned when creating a case.</param>
        /// <param name="folderId">The 36 character &#x60;id&#x60; returned when creating a folder.</param>
        /// <param name="removeEvidenceFromCase">Remove evidence from case if their only share source was deleted folder</param>
        /// <returns>V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdDelete200Response</returns>
        V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdDelete200Response V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdDelete(Guid agencyId, Guid caseId, Guid folderId, bool removeEvidenceFromCase);

        /// <summary>
        /// Remove Folder
        /// </summary>
        /// <remarks>
        /// Remove folder from a case
        /// </remarks>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The 36 character &#x60;id&#x60; of the agency resource. Also called the agency id.</param>
        /// <param name="caseId">The 36 character &#x60;id&#x60; returned when creating a case.</param>
        /// <param name="folderId">The 36 character &#x60;id&#x60; returned when creating a folder.</param>
        /// <param name="removeEvidenceFromCase">Remove evidence from case if their only share source was deleted folder</param>
        /// <returns>ApiResponse of V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdDelete200Response</returns>
        ApiResponse<V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdDelete200Response> V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdDeleteWithHttpInfo(Guid agencyId, Guid caseId, Guid folderId, bool removeEvidenceFromCase);
        /// <summary>
        /// Remove Evidence From Folder
        /// </summary>
        /// <remarks>
        /// Remove evidence from a folder
        /// </remarks>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The 36 character &#x60;id&#x60; of the agency resource. Also called the agency id.</param>
        /// <param name="caseId">The 36 character &#x60;id&#x60; returned when creating a case.</param>
        /// <param name="folderId">The 36 character &#x60;id&#x60; returned when creating a folder.</param>
        /// <param name="v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdEvidenceDeleteRequest">The JSON:API compliant evidence being removed from folder</param>
        /// <returns>V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdEvidenceDelete200Response</returns>
        V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdEvidenceDelete200Response V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdEvidenceDelete(Guid agencyId, Guid caseId, Guid folderId, V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdEvidenceDeleteRequest v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdEvidenceDeleteRequest);

        /// <summary>
        /// Remove Evidence From Folder
        /// </summary>
        /// <remarks>
        /// Remove evidence from a folder
        /// </remarks>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The 36 character &#x60;id&#x60; of the agency resource. Also called the agency id.</param>
        /// <param name="caseId">The 36 character &#x60;id&#x60; returned when creating a case.</param>
        /// <param name="folderId">The 36 character &#x60;id&#x60; returned when creating a folder.</param>
        /// <param name="v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdEvidenceDeleteRequest">The JSON:API compliant evidence being removed from folder</param>
        /// <returns>ApiResponse of V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdEvidenceDelete200Response</returns>
        ApiResponse<V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdEvidenceDelete200Response> V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdEvidenceDeleteWithHttpInfo(Guid agencyId, Guid caseId, Guid folderId, V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdEvidenceDeleteRequest v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdEvidenceDeleteRequest);
        /// <summary>
        /// Move Folder
        /// </summary>
        /// <remarks>
        /// Move a folder inside a case
        /// </remarks>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The 36 character &#x60;id&#x60; of the agency resource. Also called the agency id.</param>
        /// <param name="caseId">The 36 character &#x60;id&#x60; returned when creating a case.</param>
        /// <param name="folderId">The 36 character &#x60;id&#x60; returned when creating a folder.</param>
        /// <param name="v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdMovePutRequest">The JSON:API compliant folder being moved with parent specification</param>
        /// <returns></returns>
        void V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdMovePut(Guid agencyId, Guid caseId, Guid folderId, V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdMovePutRequest v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdMovePutRequest);

        /// <summary>
        /// Move Folder
        /// </summary>
        /// <remarks>
        /// Move a folder inside a case
        /// </remarks>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The 36 character &#x60;id&#x60; of the agency resource. Also called the agency id.</param>
        /// <param name="caseId">The 36 character &#x60;id&#x60; returned when creating a case.</param>
        /// <param name="folderId">The 36 character &#x60;id&#x60; returned when creating a folder.</param>
        /// <param name="v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdMovePutRequest">The JSON:API compliant folder being moved with parent specification</param>
        /// <returns>ApiResponse of Object(void)</returns>
        ApiResponse<object> V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdMovePutWithHttpInfo(Guid agencyId, Guid caseId, Guid folderId, V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdMovePutRequest v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdMovePutRequest);
        /// <summary>
        /// Change Folder
        /// </summary>
        /// <remarks>
        /// Change folder role or evidence permission resolver
        /// </remarks>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The 36 character &#x60;id&#x60; of the agency resource. Also called the agency id.</param>
        /// <param name="caseId">The 36 character &#x60;id&#x60; returned when creating a case.</param>
        /// <param name="folderId">The 36 character &#x60;id&#x60; returned when creating a folder.</param>
        /// <param name="v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdPatchRequest">The JSON:API compliant folder properties to be changed.</param>
        /// <returns>V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdPatch200Response</returns>
        V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdPatch200Response V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdPatch(Guid agencyId, Guid caseId, Guid folderId, V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdPatchRequest v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdPatchRequest);

        /// <summary>
        /// Change Folder
        /// </summary>
        /// <remarks>
        /// Change folder role or evidence permission resolver
        /// </remarks>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The 36 character &#x60;id&#x60; of the agency resource. Also called the agency id.</param>
        /// <param name="caseId">The 36 character &#x60;id&#x60; returned when creating a case.</param>
        /// <param name="folderId">The 36 character &#x60;id&#x60; returned when creating a folder.</param>
        /// <param name="v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdPatchRequest">The JSON:API compliant folder properties to be changed.</param>
        /// <returns>ApiResponse of V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdPatch200Response</returns>
        ApiResponse<V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdPatch200Response> V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdPatchWithHttpInfo(Guid agencyId, Guid caseId, Guid folderId, V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdPatchRequest v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdPatchRequest);
        /// <summary>
        /// Import Evidence to Folder
        /// </summary>
        /// <remarks>
        /// Import added evidence to a case folder
        /// </remarks>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The 36 character &#x60;id&#x60; of the agency resource. Also called the agency id.</param>
        /// <param name="caseId">The 36 character &#x60;id&#x60; returned when creating a case.</param>
        /// <param name="v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersImportPostRequest">The JSON:API compliant evidence being imported to your folder</param>
        /// <returns>V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersImportPost200Response</returns>
        V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersImportPost200Response V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersImportPost(Guid agencyId, Guid caseId, V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersImportPostRequest v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersImportPostRequest);

        /// <summary>
        /// Import Evidence to Folder
        /// </summary>
        /// <remarks>
        /// Import added evidence to a case folder
        /// </remarks>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The 36 character &#x60;id&#x60; of the agency resource. Also called the agency id.</param>
        /// <param name="caseId">The 36 character &#x60;id&#x60; returned when creating a case.</param>
        /// <param name="v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersImportPostRequest">The JSON:API compliant evidence being imported to your folder</param>
        /// <returns>ApiResponse of V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersImportPost200Response</returns>
        ApiResponse<V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersImportPost200Response> V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersImportPostWithHttpInfo(Guid agencyId, Guid caseId, V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersImportPostRequest v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersImportPostRequest);
        /// <summary>
        /// Create Folder
        /// </summary>
        /// <remarks>
        /// Create a case folder
        /// </remarks>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The 36 character &#x60;id&#x60; of the agency resource. Also called the agency id.</param>
        /// <param name="caseId">The 36 character &#x60;id&#x60; returned when creating a case.</param>
        /// <param name="v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersPostRequest">The JSON:API compliant content of folder being filed on case.</param>
        /// <returns>V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersPost200Response</returns>
        V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersPost200Response V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersPost(Guid agencyId, Guid caseId, V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersPostRequest v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersPostRequest);

        /// <summary>
        /// Create Folder
        /// </summary>
        /// <remarks>
        /// Create a case folder
        /// </remarks>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The 36 character &#x60;id&#x60; of the agency resource. Also called the agency id.</param>
        /// <param name="caseId">The 36 character &#x60;id&#x60; returned when creating a case.</param>
        /// <param name="v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersPostRequest">The JSON:API compliant content of folder being filed on case.</param>
        /// <returns>ApiResponse of V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersPost200Response</returns>
        ApiResponse<V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersPost200Response> V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersPostWithHttpInfo(Guid agencyId, Guid caseId, V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersPostRequest v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersPostRequest);
        #endregion Synchronous Operations
    }
}
