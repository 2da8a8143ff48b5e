/*
 * Registers the factory delegates, collections, HTTP clients, authentication services and
 * background evidence services for the case views. The two evidence factories turn API evidence
 * records into CaseEvidenceViewModel objects. The node factory copies such a view model into a
 * FileInputNode and stores its identifiers and dates as metadata keyed by property name. The list
 * factories build case, folder and category collections for an agency and refresh them before
 * handing them out. AddCases calls AddCasesFactories and then wires up the clients and services
 * those factories depend on.
 */
using INPUT.ViewModels.Nodes;
using Norderio.Partner.Api.Client;
using Norderio.Partner.Api.Client.Authentication;
using Norderio.Partner.Api.Client.Cases;
using Norderio.Partner.Api.Client.Cases.Model;
using Norderio.Partner.Api.Client.Categories;
using Norderio.Partner.Api.Client.Evidence;
using INPUT.Authentication;
using INPUT.Lib;
using INPUT.Properties;
using INPUT.Services.PartnerApi;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Polly;
using Polly.Retry;
using System.Diagnostics.CodeAnalysis;
using System.Net.Http;

namespace INPUT.ViewModels.Cases
{
    public static class CasesFactoryExtensions
    {
        public static IServiceCollection AddCasesFactories(this IServiceCollection services)
        {
            // The upload date is parsed with the invariant culture, and DateTime.Parse throws if
            // the text is missing or malformed. The record date uses TryParse with the current
            // culture instead: if RecordedOn is null or unparseable, the result falls back to the
            // upload date, so RecordedOnDate always has a value.
            services.AddScoped(isp => new CaseEvidenceFactory(
                (Norderio.Partner.Api.Client.Evidence.Model.GetEvidence200ResponseData evidenceData, Guid agencyId) =>
                {
                    CaseEvidenceViewModel evidenceVm = isp.Create<CaseEvidenceViewModel>();
                    evidenceVm.Name = evidenceData.Attributes.Title;
                    evidenceVm.EvidenceId = new Guid(evidenceData.Id);
                    evidenceVm.UploadedOnDate = DateTime.Parse(evidenceData.Attributes.UploadedOn, System.Globalization.CultureInfo.InvariantCulture);
                    evidenceVm.EvidenceStatus = evidenceData.Attributes.Status;
                    evidenceVm.Size = evidenceData.Attributes.Size;
                    evidenceVm.AgencyId = agencyId;
                    evidenceVm.ExternalId = evidenceData.Attributes.ExternalId;
                    evidenceVm.RecordedOnDate = DateTime.TryParse(evidenceData?.Attributes?.RecordedOn, out DateTime recordedOn) ? recordedOn : evidenceVm.UploadedOnDate;
                    return evidenceVm;
                }));

            // The mapping matches the single-evidence factory but reads from a list item, and it
            // also stamps the owning case's Id onto the view model. Only evidence built here
            // carries a CaseId.
            services.AddScoped(isp => new CaseListEvidenceFactory(
                (Norderio.Partner.Api.Client.Cases.Model.GetCase200ResponseData userCase, Guid agencyId, Norderio.Partner.Api.Client.Evidence.Model.ListEvidence200ResponseDataInner evidenceData) =>
                {
                    CaseEvidenceViewModel evidenceVm = isp.Create<CaseEvidenceViewModel>();
                    evidenceVm.Name = evidenceData.Attributes.Title;
                    evidenceVm.EvidenceId = new Guid(evidenceData.Id);
                    evidenceVm.UploadedOnDate = DateTime.Parse(evidenceData.Attributes.UploadedOn, System.Globalization.CultureInfo.InvariantCulture);
                    evidenceVm.EvidenceStatus = evidenceData.Attributes.Status;
                    evidenceVm.Size = evidenceData.Attributes.Size;
                    evidenceVm.AgencyId = agencyId;
                    evidenceVm.ExternalId = evidenceData.Attributes.ExternalId;
                    // *** Case-specific
                    evidenceVm.CaseId = userCase.Id;
                    evidenceVm.RecordedOnDate = DateTime.TryParse(evidenceData?.Attributes?.RecordedOn, out DateTime recordedOn) ? recordedOn : evidenceVm.UploadedOnDate;
                    return evidenceVm;
                }));

            // Metadata keys come from nameof on the view model and node properties. Code that
            // reads the metadata must use the same property names. The node starts in the Pending
            // download status, and UpdatedOn records the UTC time at which the node was created.
            services.AddScoped(isp => new EvidenceNodeFactory(
                (child, folderName) =>
                {
                    FileInputNode fileInputNode = isp.Create<FileInputNode>();
                    fileInputNode.Name = $"{child.Name}";
                    fileInputNode.DownloadStatus = RemoteNodeDownloadStatuses.Pending;
                    fileInputNode.EvidenceId = child.EvidenceId;
                    fileInputNode.NodeMetadata.Set(nameof(CaseEvidenceViewModel.AgencyId), child.AgencyId);
                    fileInputNode.NodeMetadata.Set(nameof(CaseEvidenceViewModel.CaseId), child.CaseId);
                    fileInputNode.NodeMetadata.Set(nameof(CaseEvidenceViewModel.OriginalFileId), child.OriginalFileId);
                    fileInputNode.NodeMetadata.Set(nameof(CaseEvidenceViewModel.RecordedOnDate), child.RecordedOnDate);
                    fileInputNode.NodeMetadata.Set(nameof(CaseEvidenceViewModel.UploadedOnDate), child.UploadedOnDate);
                    fileInputNode.NodeMetadata.Set(nameof(RemoteEntity.UpdatedOn), DateTime.UtcNow);
                    fileInputNode.NodeMetadata.Set(nameof(FileInputNode.Source), ClipSourceType.AWARELink);
                    fileInputNode.NodeMetadata.Set(nameof(CaseEvidenceViewModel.ExternalId), child.ExternalId);
                    return fileInputNode;
                }));

            services.AddScoped(isp => new CaseListFactory(
                (Guid agencyId, bool allowNone) =>
                {
                    // ActivatorUtilities matches agencyId and allowNone to constructor parameters
                    // and resolves the remaining parameters from the scope. Refresh is called
                    // before returning, so callers do not have to start the first load themselves.
                    CasesCollection casesCollection = ActivatorUtilities.CreateInstance<CasesCollection>(isp, agencyId, allowNone);
                    casesCollection.Refresh();
                    return casesCollection;
                }));

            services.AddScoped(isp => new FolderListFactory(
                (Guid agencyId) =>
                {
                    // The collection is built the same way as the case list, with only the agency
                    // id passed explicitly, and refreshed before it is returned.
                    FoldersCollection folderCollection = ActivatorUtilities.CreateInstance<FoldersCollection>(isp, agencyId);
                    folderCollection.Refresh();
                    return folderCollection;
                }));

            services.AddScoped(isp => new CategoryListFactory(
                (Guid agencyId) =>
                {
                    CategoriesCollection categoryCollection = ActivatorUtilities.CreateInstance<CategoriesCollection>(isp, agencyId);
                    categoryCollection.Refresh();
                    return categoryCollection;
                }));

            return services;
        }

        public static IServiceCollection AddCases(this IServiceCollection services)
        {
            // AddScoped returns the same collection, so the factory registrations chain onto it.
            services.AddScoped<CaseListViewModel>().AddCasesFactories();

            services.AddNorderioPartnerClient(null);

            // Cookies are turned off on this client's primary handler. Handlers wrap in the order
            // they are added, so the handler added by AddAuthHandler runs inside the registry
            // policy, and each retried attempt passes through it again. The named policy must
            // exist in the policy registry by the time the client is created.
            services.AddHttpClient(Constants.NorderioExtendedAccessClientName)
                .ConfigurePrimaryHttpMessageHandler(() => new HttpClientHandler
                {
                    UseCookies = false
                })
                .AddPolicyHandlerFromRegistry(Constants.NorderioConnectPolicy)
                .AddAuthHandler();

            // The client name must match the HttpClient registered above, or the auth client would
            // get a default unconfigured client.
            services.AddNorderioAuthClient(Constants.NorderioExtendedAccessClientName, new Uri(Constants.NorderioAuthApiUri, UriKind.Absolute), Files.LoginSuccessPage);

            services.AddExtendedAccessServices();

            // The three interfaces resolve through the concrete registration, so one
            // NorderioAuthProvider instance per scope serves all of them.
            services.AddScoped<NorderioAuthProvider>();
            services.AddScoped<IUniversalLoginService>(sp => sp.GetRequiredService<NorderioAuthProvider>());
            services.AddScoped<IAuthenticationProvider>(sp => sp.GetRequiredService<NorderioAuthProvider>());
            services.AddScoped<IAuthenticationHandler>(sp => sp.GetRequiredService<NorderioAuthProvider>());

            // IEvidenceUploadService is resolved from the registered hosted services, so callers
            // get the same instance the host runs. Single throws if none or more than one
            // EvidenceUploadService is registered.
            services
                .AddHostedService<EvidenceDownloadService>()
                .AddHostedService<EvidenceUploadService>()
                .AddScoped<IEvidenceUploadService>(sp => sp.GetServices<IHostedService>().OfType<EvidenceUploadService>().Single());

            services.AddScoped<IProjectUploadService, ProjectUploadService>();

            services.AddScoped<IStreamingLocator, StreamingLocator>();

            return services;
        }
    }
}
