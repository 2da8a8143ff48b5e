/*
 * Lists an agency's cases from the partner API as an async collection, optionally headed by a
 * localized "none" entry. SearchAsync stores the filter text and then calls the base Refresh.
 * LoadData yields the "none" entry first, but only when it is allowed and no search text is set,
 * and then yields the fetched cases.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Norderio.Partner.Api.Client;
using Norderio.Partner.Api.Client.Cases.Model;
using Norderio.Partner.Api.Client.Shared;
using INPUT.Collections;
using INPUT.Properties;
using Microsoft.Extensions.Logging;

namespace INPUT.ViewModels.Cases;

public class CasesCollection : AsyncCollection<Case>
{
    private const int PageSize = 100;

    public CasesCollection(Guid agencyId, bool allowNone, IPartnerClient partnerClient, ILocalizer localizer, ILogger<CasesCollection> logger)
    {
        AgencyId = agencyId;
        AllowNone = allowNone;
        PartnerClient = partnerClient;
        Logger = logger;
        // The "none" entry has the default id and the localized label as its title.
        None = new Case(default, localizer.GetString(LocalizationKey.ItemsSelected_None));
    }

    private Guid AgencyId { get; }
    private IPartnerClient PartnerClient { get; }
    private ILogger<CasesCollection> Logger { get; }

    private bool AllowNone { get; }

    public Case None { get; }

    public string SearchText { get; set; }

    public Task SearchAsync(string searchText)
    {
        // A null search is stored as an empty string, so the "none" check and the API call never
        // receive null.
        SearchText = searchText ?? String.Empty;
        return Refresh();
    }

    protected override async IAsyncEnumerable<Case> LoadData([EnumeratorCancellation] CancellationToken token)
    {
        // The "none" entry appears only on an unfiltered list. After SearchAsync("ab"), for
        // example, it is left out.
        if (AllowNone && String.IsNullOrEmpty(SearchText))
        {
            yield return None;
        }

        // Results are collected here and yielded after the try block, because C# does not allow
        // yield return inside a try that has a catch clause.
        List<Case> cases = [];

        try
        {
            // Only the first page is fetched, so at most 100 cases are listed, sorted by title (the
            // list endpoint takes no sort field).
            ListCases200Response response = await PartnerClient.Cases.Discover.ListCasesAsync(AgencyId, SearchText, limit: PageSize, cancellationToken: token).ConfigureAwait(false);
            cases = [.. response.Data.OrderBy(d => d.Attributes.Title).Select(d => new Case(d.Id, d.Attributes.Title))];
        }
        catch (ApiException e)
        {
            // After an ApiException, cases stays empty, so at most the "none" entry is yielded.
            // Other exceptions propagate.
            Log.ErrorLoadingCaseListForAgency(Logger, AgencyId, e);
        }

        foreach (Case @case in cases)
        {
            yield return @case;
        }
    }
}
