using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Norderio.Partner.Api.Client.Cases.Api;
using Norderio.Partner.Api.Client.Cases.Model;
using Norderio.Partner.Api.Client.Shared;

namespace Norderio.Partner.Api.Client
{
    /// <summary>
    /// Represents a collection of functions to interact with the API endpoints
    /// </summary>
    public interface ICasesApi
    {
        /// <summary>
        /// Discover API
        /// </summary>
        IDiscoverApiAsync Discover { get; }

        /// <summary>
        /// Core API
        /// </summary>
        ICoreApiAsync Core { get; }

        /// <summary>
        /// Manage API
        /// </summary>
        IManageApiAsync Manage { get; }

        /// <summary>
        /// Share API
        /// </summary>
        IShareApiAsync Share { get; }

        /// <summary>
        /// Returns the id of a folder with name <paramref name="name"/> that is a child of the <paramref name="parentFolderId"/> or creates a folder on the backend with that name.
        /// </summary>
        /// <param name="agencyId">The agency.</param>
        /// <param name="caseId">The id of the case where the folder is located.</param>
        /// <param name="name">The name of the folder that is being searched or created. The check is case sensitive.</param>
        /// <param name="parentFolderId">The id of the directory that the requested folder is the child of. If null is passed, the case's root is assumed.</param>
        /// <param name="token">The cancellation token.</param>
        /// <returns>The id of the found or newly created folder with name <paramref name="name"/>, or null if the API request failed.</returns>
        async Task<Guid?> GetOrCreateFolder(Guid agencyId, Guid caseId, string name, Guid? parentFolderId = null, CancellationToken token = default)
        {
            // Only ApiException is caught; cancellation and other failures still propagate to the
            // caller.
            try
            {
                // A null parent is passed as null, so the listing is taken from the case root.
                var folders = await Discover.ListFoldersAsync(agencyId, caseId, parentFolderId?.ToString(), null, null, token).ConfigureAwait(false);
                // Match is exact and case-sensitive, and the first match wins when several folders
                // share the name.
                var folderWithName = folders.Data.FirstOrDefault(x => x.Attributes!.Name == name);
                // A missing match or an id that is not a GUID both fall through to creating a new
                // folder.
                if (Guid.TryParse(folderWithName?.Id, out var folderId))
                    return folderId;
                
                var request = new V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersPostRequest(new V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersPostRequestData(folderObject: "Folder", new V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersPostRequestDataAttributes(name), null));
                var createResponse = await Manage.V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersPostAsync(agencyId, caseId, request, token).ConfigureAwait(false);
                // The new id is taken from the last path segment of the created folder's self
                // link; if that segment is not a GUID, the method returns null even though the
                // folder may now exist.
                if (Guid.TryParse(Path.GetFileName(createResponse.Data.Links.Self), out var id2))
                {
                    return id2;
                }
            }
            catch (ApiException)
            {
                //just return null
            }

            // Reached on API errors and when the create response yields no parsable id.
            return null;
        }
    }
}
