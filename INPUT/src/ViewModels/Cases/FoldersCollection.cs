/*
 * Supplies the folder choices for a case as an asynchronous collection: a fixed "none" entry
 * first, then the folders listed by the partner API for the stored agency and the current CaseId.
 * Changing CaseId calls Refresh. Only API exceptions are caught; they are logged and leave just
 * the "none" entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using Norderio.Partner.Api.Client;
using CommunityToolkit.Mvvm.ComponentModel;
using INPUT.Collections;
using INPUT.Properties;
using Microsoft.Extensions.Logging;

namespace INPUT.ViewModels.Cases
{
    public partial class FoldersCollection : AsyncCollection<Folder>
    {
        public FoldersCollection(Guid agencyId, IPartnerClient partnerClient, ILocalizer localizer, ILogger<FoldersCollection> logger)
        {
            AgencyId = agencyId;
            PartnerClient = partnerClient;
            Logger = logger;
            // The "none" entry carries an empty Guid and a localized label.
            None = new Folder(default, localizer.GetString(LocalizationKey.ItemsSelected_None));
        }

        private Guid AgencyId { get; }

        private IPartnerClient PartnerClient { get; }

        private ILogger<FoldersCollection> Logger { get; }

        public Folder None { get; }

        protected override async IAsyncEnumerable<Folder> LoadData([EnumeratorCancellation]CancellationToken token)
        {
            // Yielded before any check, so the list holds this entry even with no case or a failed
            // request.
            yield return None;

            var caseId = CaseId;

            // An empty CaseId means no case is chosen, so no API call is made.
            if (caseId == Guid.Empty)
            {
                yield break;
            }

            var folders = new List<Folder>();

            try
            {
                var response = await PartnerClient.Cases.Discover.ListFoldersAsync(AgencyId, caseId, cancellationToken: token).ConfigureAwait(false);

                folders = response.Data.Select(d => new Folder(new Guid(d.Id), d.Attributes.Name)).ToList();
            }
            catch (Norderio.Partner.Api.Client.Shared.ApiException e)
            {
                Log.ErrorLoadingCaseFolders(Logger, caseId, e);
            }

            // Yielding happens outside the try block because C# forbids yield return inside a try
            // that has a catch clause.
            foreach (Folder folder in folders)
            {
                yield return folder;
            }
        }

        [ObservableProperty]
        private Guid _CaseId;

        partial void OnCaseIdChanged(Guid value)
        {
            Refresh();
        }
    }
}
