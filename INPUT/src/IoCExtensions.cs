/*
 * Builds the application's generic host and its dependency-injection container. CreateHostBuilder
 * stacks configuration sources from lowest to highest precedence: a legacy source, defaults read
 * from new options instances, fixed in-memory values, an update-channel source, an embedded JSON
 * resource, the user settings file, user secrets, assembly attributes, a machine-specific file,
 * prefixed environment variables and the command line. It then binds each user-editable options
 * type to its section and pairs it with a writeable wrapper for the same key. AddInvestigate
 * registers the bulk of the services, typed HTTP clients with retry policies and feature
 * management, and hands off to private helpers for factories, assembly-scanned view models and
 * windows, and project-map services.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using Norderio.Partner.Api.Client;
using ClosedXML.Excel;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Authentication;
using INPUT.Commands;
using INPUT.ComponentModel;
using INPUT.ConfigurationSources;
using INPUT.Controls.FileList;
using INPUT.Converters;
using INPUT.Diagnostics;
using INPUT.Excel.FrameReporting;
using INPUT.Extensions.DependencyInjection;
using INPUT.Execution;
using INPUT.Imaging;
using INPUT.Imaging.LensCorrection;
using INPUT.Interfaces;
using INPUT.Licensing;
using INPUT.Lib;
using INPUT.Lib.Execution.Steps;
using INPUT.Lib.FileList;
using INPUT.Lib.NodeData;
using INPUT.Lib.CalreroParser;
using INPUT.Lib.Serialization;
using INPUT.Lib.Services;
using INPUT.Lib.Services.FileMetadata;
using INPUT.Lib.Services.FileMetadata.Victor;
using INPUT.Lib.Services.Ffmpeg;
using INPUT.Lib.Utilities;
using INPUT.Lightboard;
using INPUT.Mapping;
using INPUT.Migrations;
using INPUT.Models;
using INPUT.Pdf;
using INPUT.Pdf.CameraMatchOverlay;
using INPUT.Pdf.ImageReports;
using INPUT.Pdf.Lightboard;
using INPUT.Projects;
using INPUT.Properties;
using INPUT.Serialization;
using INPUT.Services;
using INPUT.Services.ApplicationInsights;
using INPUT.Services.CourtPackage;
using INPUT.Services.FileList;
using INPUT.Services.OS;
using INPUT.Services.Support;
using INPUT.Services.Workflows;
using INPUT.Services.Workflows.History;
using INPUT.Utilities;
using INPUT.ViewModels;
using INPUT.ViewModels.Cases;
using INPUT.ViewModels.CourtProject;
using INPUT.ViewModels.Dialogs;
using INPUT.ViewModels.Dialogs.Settings;
using INPUT.ViewModels.Evidence;
using INPUT.ViewModels.FileList;
using INPUT.ViewModels.Interrogate;
using INPUT.ViewModels.Mapping;
using INPUT.ViewModels.Mapping.ProjectMap;
using INPUT.ViewModels.Mapping.ProjectMap.Annotations;
using INPUT.ViewModels.NarrativeReport;
using INPUT.ViewModels.Nodes;
using INPUT.ViewModels.Nodes.MetadataProviders;
using INPUT.ViewModels.Playlists;
using INPUT.ViewModels.Tabs;
using INPUT.ViewModels.Tabs.Tools;
using INPUT.ViewModels.VfrLightboard;
using INPUT.ViewModels.Workflows;
using INPUT.Views.Interrogate;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Microsoft.FeatureManagement;
using Newtonsoft.Json.Serialization;
using NLog.Extensions.Logging;
using Polly;
using Polly.Extensions.Http;

namespace INPUT
{
    /// <summary>
    /// Static extension class that holds the host-builder entry point together with the
    /// registration helpers it uses.
    /// </summary>
    public static class IoCExtensions
    {
        /// <summary>
        /// The host runs both callbacks during Build, with app configuration before services
        /// whatever the order written here. As a result, context.Configuration in the services
        /// callback already contains every source added further down.
        /// </summary>
        public static IHostBuilder CreateHostBuilder(string[] args) => Host.CreateDefaultBuilder(args)
            .ConfigureServices((context, services) =>
            {
                // Services are registered before the options bindings. Each AddUserOptions call
                // below only adds options registrations, so nothing in AddInvestigate depends on
                // this order.
                services.AddInvestigate();
                // The user settings are bound to the sections the defaults below are seeded under,
                // and written back to the same keys.
                var config = context.Configuration;
                // Each AddUserOptions call binds IOptions<T> to the section and also registers a
                // transient IWriteableOptions<T> for the section's Key. Reads and writes therefore
                // target the same key that AddUserDefaults seeds further down.
                services.AddUserOptions<PdfReportOptions>(config.GetSection(PdfReportOptions.SectionKey));
                services.AddUserOptions<InterrogateSettings>(config.GetSection(InterrogateSettings.SectionKey));
                services.AddUserOptions<LocalStorage>(config.GetSection(LocalStorage.SectionKey));
                // This section is named with nameof rather than a SectionKey constant. The
                // matching AddUserDefaults call must use the same nameof string, or the seeded
                // defaults and the bound values would sit under different keys.
                services.AddUserOptions<IgnoreFilesSettings>(config.GetSection(nameof(IgnoreFilesSettings)));
                services.AddUserOptions<GeneralAppSettings>(config.GetSection(GeneralAppSettings.SectionKey));
                services.AddUserOptions<LicensingOptions>(config.GetSection(LicensingOptions.SectionKey));
                services.AddUserOptions<ProjectSaveServiceSettings>(config.GetSection(ProjectSaveServiceSettings.SectionKey));
                // From here to Versioning and the two nested options types, nothing is seeded with
                // AddUserDefaults. Values that are not in any source keep whatever the type's own
                // constructor and initializers give when the options object is created for
                // binding.
                services.AddUserOptions<WorkflowOptions>(config.GetSection(WorkflowOptions.SectionKey));
                services.AddUserOptions<LastAgencyOptions>(config.GetSection(LastAgencyOptions.SectionKey));
                services.AddUserOptions<Versioning>(config.GetSection(Versioning.SectionKey));
                services.AddUserOptions<TermsAndConditionsService.Options>(config.GetSection(TermsAndConditionsService.Options.SectionKey));
                services.AddUserOptions<WatermarkNode.LastWatermarkSettings>(config.GetSection(WatermarkNode.LastWatermarkSettings.SectionKey));
                // Bound for reading only, with no IWriteableOptions registered. The typed HTTP
                // clients below take LicensingServiceEndpoint from these options as their base
                // address.
                services.AddOptions<InvestigateWebOptions>().Bind(config.GetSection(nameof(InvestigateWebOptions)));
            })
            .ConfigureAppConfiguration((_, config) =>
            {
                // Later sources override earlier ones key by key, so the legacy source and the
                // seeded defaults form the bottom layer and only fill gaps. Add<T>(null) creates
                // the source with no configure action.
                config
                    .Add<LegacyConfigurationDataSource>(null)
                    .AddUserDefaults<PdfReportOptions>(PdfReportOptions.SectionKey)
                    .AddUserDefaults<InterrogateSettings>(InterrogateSettings.SectionKey)
                    .AddUserDefaults<LocalStorage>(LocalStorage.SectionKey)
                    .AddUserDefaults<IgnoreFilesSettings>(nameof(IgnoreFilesSettings))
                    .AddUserDefaults<GeneralAppSettings>(GeneralAppSettings.SectionKey)
                    .AddUserDefaults<LicensingOptions>(LicensingOptions.SectionKey)
                    .AddUserDefaults<ProjectSaveServiceSettings>(ProjectSaveServiceSettings.SectionKey)
                    .AddInMemoryCollection(new Dictionary<string, string?>
                    {
                        [$"{nameof(HatGeneralSettings)}:AppName"] = "Domino",
                        [$"{nameof(HatGeneralSettings)}:ProjectExtension"] = ".doml",
                        [$"{nameof(HatGeneralSettings)}:EnterpriseRegistryName"] = "Norderio",
                        [$"{nameof(HatGeneralSettings)}:AppRegistryName"] = "Domino"
                    })
                    .Add<UpdateChannelConfigurationSource>(null)
                    ;

                // The base JSON settings are an embedded manifest resource, not a file on disk.
                // GetManifestResourceStream returns null when no resource has the name given by
                // AppservicesOptions.RelativePath.
                var stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(AppservicesOptions.RelativePath);

                // A missing embedded configuration is fatal and stops the host from being built,
                // instead of letting the app start with only defaults.
                if (stream == null)
                    throw new FileNotFoundException("Unable to load configuration");

                // In this chain the last source wins. The user settings file is optional and
                // reloads on change, so values written back through IWriteableOptions can be
                // picked up without a restart. The machine-named file is optional and does not
                // reload. Environment variables must begin with INPUT_, which is stripped from the
                // key, and "__" stands for the section separator. For example,
                // INPUT_GeneralAppSettings__X overrides GeneralAppSettings:X from the user file,
                // and a command-line value overrides both. A null args is replaced by an empty
                // array.
                config
                    .AddJsonStream(stream)
                    .AddJsonFile(PathManager.UserSettingsFilePath, true, true)
                    .AddUserSecrets<App>()
                    .AddAssemblyAttributes()
                    .AddJsonFile($"appsettings.{Environment.MachineName}.json", true)
                    .AddEnvironmentVariables("INPUT_")
                    .AddCommandLine(args ?? Array.Empty<string>());
            });

        /// <summary>
        /// Returns the same collection so calls can be chained. When a service type is registered
        /// more than once, resolving a single instance uses the last registration.
        /// IMapLicensingService and IRegionProvider are each added as scoped services and then
        /// again through AddHttpClient further down.
        /// </summary>
        public static IServiceCollection AddInvestigate(this IServiceCollection services)
        {
            // Library services come first. Several registrations here wrap existing objects
            // instead of constructing new ones: the messenger is WeakReferenceMessenger.Default,
            // the file list view is FileListView.Instance, IApp is the running Application, and
            // the dispatcher delegate reads Application.Current.Dispatcher each time it is
            // invoked. Scoped lifetimes on these do not create separate copies of those objects.
            // The Func registrations resolve from the provider that created them at the moment
            // they are called.
            services
                .AddInputLib()
                .AddSingleton<GetPublicKey>(PublicKeyAttribute.ReadPublicKey)
                .AddLogging(logBuilder =>
                {
                    // Removes the providers that the default host builder adds, which leaves NLog
                    // as the only logging output.
                    logBuilder.ClearProviders();
                    // Trace lets every level through this layer, so NLog's own rules and any
                    // Logging configuration decide what is actually written.
                    logBuilder.SetMinimumLevel(LogLevel.Trace);
                    logBuilder.AddNLog();
                })
                .AddTransient<ApplicationMigrationManager>(isp =>
                {
                    // A new manager with a new set of migration objects is built on each
                    // resolution because the registration is transient. The first three migrations
                    // take no dependencies and are constructed directly. The rest get their
                    // constructor arguments from the container through Create.
                    return new ApplicationMigrationManager(
                        new IMigration<object>[]
                        {
                            // NOTE: Do not change the order of migrations
                            new MigrateHardwareId(),
                            new MigrateLicenseFile(),
                            new MigrateHardwareIdToVolumeId(),
                            Create<MigrateLocalStorageSettings>(),
                            Create<MigrateInterrogateSettings>(),
                            Create<MigrateLastAgencySettings>(),
                            Create<MigrateWorkflowSettings>(),
                            Create<MigrateVersioningSettings>(),
                            Create<MigrateTermsSettings>(),
                            Create<MigrateIgnoredFiles>(),
                            Create<MigrateLicensingOptions>(),
                            Create<MigratePdfSignature>(),
                            Create<RemoveIgnoredSpreadsheetExtensions>(),
                        });

                    // ActivatorUtilities fills constructor parameters from isp, so a migration
                    // type does not need its own registration to be created here.
                    TMigration Create<TMigration>() => ActivatorUtilities.CreateInstance<TMigration>(isp);
                })
                .AddSingleton<IServiceCollection>(services)
                .AddTransient<IContractResolver, IoCContractResolver>()
                .AddTransient<IVolumeInformation, VolumeInformation>()
                .AddTransient<AudioImageService>()
                .AddTransient<CancellationManager>()
                .AddScoped<IMessenger>(_ => WeakReferenceMessenger.Default)
                .AddScoped<ILibraryManagerService, LibraryManagerService>()
                .AddScoped<IFileListView>(_ => FileListView.Instance)
                .AddScoped<Func<IFileListView>>(_ => () => _.GetRequiredService<IFileListView>())
                .AddTransient<IFileFormatSelector, FileFormatSelector>()
                .AddScoped<IBitmapService, BitmapService>()
                .AddScoped<IWorkflowManager, WorkflowManager>()
                .AddScoped<IWorkflowPersist, WorkflowPersist>()
                .AddScoped<IFileDateTimeFinder, FrameTimeMultiValueConverter>()
                .AddTransient<Func<IXLWorkbook>>(_ => () => new XLWorkbook())
                .AddTransient<IProbeDataProvider, ProbeDataProvider>()
                .AddTransient<IFrameReportBuilder, FrameReportBuilder>()
                .AddTransient(isp => (IReadOnlyList<IFrameReport>)new IFrameReport[]
                {
                    DI.Create<SummaryReport>(isp), // Defines the order in which these appear in the file list
                    DI.Create<ProbeReport>(isp),
                })
                .AddScoped<IExecutionGraphService, ExecutionGraphService>()
                .AddScoped<IFileListStandardOutputExecutionService, FileListExportStandardOutputService>()
                .AddScoped<IFileListExportImageSequenceService, FileListExportImageSequenceService>()
                .AddScoped<INPUT.Execution.IMetadataService, MetadataService>()
                .AddScoped<IEmailService, EmailService>()
                .AddScoped<IMapLicensingService, EsriLicensingService>()
                .AddScoped<IDelayedActionFactory, DelayedActionFactory>()
                .AddScoped<ITermsAndConditions, TermsAndConditionsService>()
                .AddScoped<IDeploymentManager, DeploymentManager>()
                .AddScoped<IApplicationUpdateService, ApplicationUpdateService>()
                .AddScoped<INorderioUpdateManager, VelopackUpdateManager>()
                .AddScoped<ILicenseFileService, LicenseFileService>(_ => new LicenseFileService(
                    _.GetRequiredService<IDeviceInformation>(),
                    _.GetRequiredService<ILogger<LicenseFileService>>(),
                    PublicKeyAttribute.ReadPublicKey()))
                .AddSingleton<Func<Dispatcher>>(() => Application.Current.Dispatcher)
                .AddScoped<IDispatcher, ApplicationDispatcher>()
                .AddScoped<IImageOverlayService, ImageOverlayService>()
                .AddScoped<ICameraOverlayDataManager, CameraOverlayDataManager>()
                .AddScoped<INodeMetadataCategoriesProvider, NodeMetadataCategoriesProvider>()
                .AddScoped<IOutputNodeValidator, OutputNodeValidator>()
                .AddScoped<IPdfService, PdfService>()
                .AddTransient<IZipArchiveService, ZipArchiveService>()
                .AddScoped<Func<IZipArchiveService>>(sp => () => sp.GetRequiredService<IZipArchiveService>())
                .AddScoped<IApp>(_ => (App)Application.Current)
                .AddSingleton<FileManager>()
                .AddLazy<IApp>()
                .AddScoped<IDongleService, DongleService>()
                .AddScoped<IUsbLicensingService, UsbLicensingService>()
                .AddScoped<ILocalizer, StringLocalizer>()
                .AddTransient<IInputNodeService, InputNodeService>()
                .AddScoped<ILicenseUpdate, LicenseUpdateService>()
                .AddScoped<IApplicationLicensingService, ApplicationLicensingService>()
                .AddScoped<IApplicationStartup, ApplicationStartup>()
                .AddScoped<IDiagnosticsService, DiagnosticsService>();

            // A plain scoped HttpClient is registered alongside a typed client for
            // IInputWebService. The typed client is configured on each creation, with no retry
            // policy, unlike the two clients further down.
            services
                .AddScoped<HttpClient>()
                .AddHttpClient<IInputWebService, InputWebService>((provider, client) =>
                {
                    // The options are read from the provider each time a client is created, so the
                    // base address follows the bound InvestigateWebOptions.
                    var options = provider.GetRequiredService<IOptions<InvestigateWebOptions>>();
                    client.BaseAddress = options.Value.LicensingServiceEndpoint;
                    // Requests that do not complete within 30 seconds are cancelled with a timeout
                    // exception.
                    client.Timeout = TimeSpan.FromSeconds(30);
                });

            // Lightboard, project, file-list and imaging services. LightboardProjectService is
            // built by hand with a new BasicJsonSerializer on every resolution, and only its other
            // two dependencies come from the container. The metadata-provider list holds a single
            // provider created through ActivatorUtilities. IInterrogateCommands returns
            // CommandHandlers.Default rather than constructing a handler.
            services
                .AddScoped<IPreprocessor, IPreProcessFileService, FormatDialogPreprocessor>()
                .AddScoped<IProjectManager, IProjectModifier, ProjectManager>()
                .AddScoped<ILedDetectionService, LedDetectionService>()
                .AddScoped<ILightboardCalculator, LightboardCalculator>()
                .AddScoped<ILightboardDataPdfExporter, LightboardDataPdfExporter>()
                .AddTransient<ILightboardProjectService>(x => new LightboardProjectService(
                    new BasicJsonSerializer(),
                    x.GetRequiredService<IDialogService>(),
                    x.GetRequiredService<ITempFileManager>()))
                .AddScoped<IMetadataLoader, MetadataLoader>()
                .AddScoped<IFileList, FileListViewModel>()
                .AddScoped<IFileListSearch, FileListSearch>()
                .AddTransient<IEnumerable<IFileMetadataProvider>>(ifmp => new IFileMetadataProvider[]
                {
                    ActivatorUtilities.CreateInstance<VictorFileMetadataProvider>(ifmp)
                })
                .AddScoped<IFileMetadataService, FileMetadataService>()
                .AddScoped<IInterrogateTabToolExecutionService, InterrogateTabToolExecutionService>()
                .AddScoped<ISnapToResolver, SnapToResolver>()
                .AddTransient<IInterrogateCommands>(_ => CommandHandlers.Default)
                .AddScoped<IBitmapSourceConverter, BitmapSourceConverter>()
                .AddScoped<IBitmapWatermarkService, BitmapWatermarkService>()
                .AddScoped<IImageComparer, ImageComparer>()
                .AddScoped<IFrameAverager, FrameAveraging>()
                .AddScoped<IProjectSaveService, ProjectSaveService>()
                .AddScoped<IAutoSaveRestoreService, AutoSaveRestoreService>();

            // Packaging and bundled-application services, scoped to the resolving scope.
            services.AddScoped<IPackagerService, SingleFileArchivePackager>();
            services.AddScoped<IBundledApplicationProvider, BundledApplicationProvider>();

            // The hosted-service registration resolves the concrete ApplicationInsightsTelemetry
            // type from the provider. The host therefore starts and stops the object the container
            // returns for that type, not a separately constructed one.
            services
                .AddTransient<IFeedbackDataProvider, FeedbackDataProvider>()
                .AddScoped<IDialogService, ICoreDialogService, DialogService>()
                .AddScoped<IFeatureToggle, FeatureToggle>()
                .AddScoped<IDeviceInformation, DeviceInformation>()
                .AddScoped<INPUT.Lib.Telemetry.ITelemetry, INPUT.Common.Telemetry.ITelemetry, ApplicationInsightsTelemetry>()
                .AddHostedService(t => t.GetRequiredService<ApplicationInsightsTelemetry>())
                .AddScoped<IRegionProvider, RegionProvider>();

            // The ExtractZip singleton captures the provider it was created from and resolves the
            // aggregator and zip service on every call. AggregatorResultConverter is registered
            // both as itself and behind its interface, as transient, so each resolution is a new
            // instance. IHistoryEventHashCalculator searches the registered hosted services for
            // the HistoryEventHashCalculator, so callers share the instance the host runs. Single
            // throws if there is not exactly one.
            services
                .AddSingleton<ExtractZip>(t => (file, token) => AggregatorResultConverter.ExtractZip(file, t.GetRequiredService<IFileAggregator>(), t.GetRequiredService<IZipArchiveService>(), token)!)
                .AddTransient<AggregatorResultConverter>()
                .AddTransient<IAggregatorResultConverter, AggregatorResultConverter>()
                .AddTransient<IFileListExclusionFilter, FileListExclusionHandler>()
                .AddScoped<IHistoryReportGenerator, HistoryReportGenerator>()
                .AddHostedService<HistoryEventHashCalculator>()
                .AddScoped<IHistoryEventHashCalculator>(isp =>
                    isp.GetServices<IHostedService>().OfType<HistoryEventHashCalculator>().Single());

            // AddViewModels runs first, which matters wherever a later registration must replace a
            // scanned transient one.
            services
                .AddViewModels()
                .AddFactories()
                .AddProjectMap()
                .AddScoped<IServiceProviderFactory<IServiceCollection>, DefaultServiceProviderFactory>();

            // Audio-visual caching, node extensions, image reports, diagram toolbox and PDF
            // attachment services. Only the image context-menu service is transient.
            services.AddScoped<IAudioVisualCacheService, AudioVisualCacheService>();
            services.AddScoped<INodeExtensionService, NodeExtensionService>();
            services.AddScoped<IImageReportGenerator, ImageReportGenerator>();
            services.AddScoped<IImageReportService, ImageReportService>();
            services.AddTransient<IImageContextMenuService, ImageContextMenuService>();
            services.AddScoped<IDiagramToolboxService, DiagramToolboxService>();
            services.AddScoped<IPdfAttachmentOutputProcessor, PdfAttachmentOutputProcessor>();

            // Typed client for map licensing. Its policy retries transient failures, meaning
            // HttpRequestException, 5xx and 408 responses, up to 3 times. The waits are
            // retryNumber × 3 seconds: 3 s, 6 s, then 9 s, so one request makes at most 4
            // attempts. The retry callback does nothing.
            services
                .AddHttpClient<IMapLicensingService, EsriLicensingService>((provider, client) =>
                {
                    // The base address comes from the same bound endpoint as the web-service
                    // client.
                    var options = provider.GetRequiredService<IOptions<InvestigateWebOptions>>();
                    client.BaseAddress = options.Value.LicensingServiceEndpoint;
                })
                //Implement Retry when request fails
                .AddPolicyHandler(HttpPolicyExtensions
                    .HandleTransientHttpError()
                    .WaitAndRetryAsync(3, (retryNumber, _, _) => TimeSpan.FromSeconds(retryNumber * 3),
                        (_, _, _, _) => Task.CompletedTask));

            // The region provider gets the same base address and the same 3-retry, 3/6/9-second
            // backoff policy as the map licensing client.
            services
                .AddHttpClient<IRegionProvider, RegionProvider>((provider, client) =>
                {
                    var options = provider.GetRequiredService<IOptions<InvestigateWebOptions>>();
                    client.BaseAddress = options.Value.LicensingServiceEndpoint;
                })
                //Implement Retry when request fails
                .AddPolicyHandler(HttpPolicyExtensions
                    .HandleTransientHttpError()
                    .WaitAndRetryAsync(3, (retryNumber, _, _) => TimeSpan.FromSeconds(retryNumber * 3),
                        (_, _, _, _) => Task.CompletedTask));

            // Feature flags are evaluated through the two custom filters registered here,
            // alongside the built-in feature management.
            services.AddFeatureManagement()
                .AddFeatureFilter<MaximumReleaseFilter>()
                .AddFeatureFilter<RequireFullAppFilter>();

            // Play-button overlay, open-source license and drive-space services, followed by the
            // case-related registrations.
            services.AddScoped<IPlayButtonOverlayService, PlayButtonOverlayService>();
            services.AddScoped<IOpenSourceLicenseService, OpenSourceLicenseService>();
            services.AddScoped<IDriveSpaceProvider, LocalDriveSpaceProvider>();
            services.AddCases();

            // The same collection is returned so this method can be chained from
            // CreateHostBuilder.
            return services;
        }

        /// <summary>
        /// Registers the factory delegates for dialogs, jobs and view models that are created on
        /// demand with runtime arguments, such as a CancellationManager, a project Guid, DialogData
        /// or a node list.
        /// </summary>
        private static IServiceCollection AddFactories(this IServiceCollection services)
        {
            return services
                .AddFunc<ProjectViewModel>()
                .AddFunc<ProjectViewModel, SaveItemsViewModel>()
                .AddFunc<Guid, ProjectViewModel, ProjectUploadViewModel>()
                .AddFunc<Guid, IEnumerable<BaseFileInputNode>, FileListUploadViewModel>()
                .AddFunc<DialogData, PdfOutputViewModel>()
                .AddFunc<IReadOnlyList<INodeData>, DialogData, PdfFileNodeOutputViewModel>()
                .AddFunc<IReadOnlyList<INodeData>, DialogData, FileNodeOutputViewModel>()
                .AddFunc<CancellationManager, ExecuteWorkflowJob>()
                .AddFunc<CancellationManager, ExportAboutJob>()
                .AddFunc<CancellationManager, ExportCourtJob>()
                .AddFunc<CancellationManager, ExportFileSelectionJob>()
                .AddFunc<CancellationManager, ExportImageSequenceJob>()
                .AddFunc<CancellationManager, ExportMetadataJob>()
                .AddFunc<CancellationManager, ExportProjectMapClipJob>()
                .AddFunc<CancellationManager, ExtractZipJob>()
                .AddFunc<CancellationManager, GeneratePdfJob>()
                .AddFunc<CancellationManager, SaveFrameAnalysisJob>()
                .AddFunc<PreviewPdfJob>()
                .AddFunc<ProjectLoadJob>()
                .AddFunc<DownloadUpdateJob>()
                .AddFunc<ExportHistoryJob>()
                .AddFunc<ImportEvidenceJob>()
                .AddFunc<GeneralNodeSettingsViewModel>()
                .AddFunc<CustomNodeSettingsViewModel>()
                .AddFunc<PlaylistViewModel>()
                .AddFunc<BaseInputNode, PlaylistItemViewModel>()
                .AddFunc<AddToPlaylistDialogViewModel>()
                .AddFunc<MapViewModel>()
                .AddFunc<MapCaptureDialogViewModel>()
                .AddFunc<CreateProjectMapClipDialogViewModel>()
                .AddFunc<MapAnnotationViewModel, BitmapSnapshotBuffer, AnnotationFilterPreviewDialogViewModel>()
                .AddFunc<NarrativeReportToolViewModel>()
                .AddFunc<CameraViewModel>()
                .AddFunc<EditCameraDialogViewModel>()
                .AddFunc<EditNodeDateDialogViewModel>()
                .AddFunc<EformViewModel>()
                .AddFunc<EformsTabViewModel>()
                .AddFunc<CaseFolderViewModel>()
                .AddFunc<PartnerApiClientOptions>()
                .AddFunc<SetAgencyViewModel>()
                .AddFunc<ImageReport>()
                .AddFunc<System.Windows.Controls.Image, EditImageViewModel>()
                .AddFunc<DialogData, ImageReportDialogViewModel>()
                .AddFunc<ImageReportService.GenerateImageJob>()
                .AddFunc<HistoryNodeDescriptor>()
                .AddFunc<HistoryReportImageViewModel>()
                .AddFunc<ProvisionDongleViewModel>()
                .AddFunc<ApplicationUpdateViewModel>()
                .AddFunc<string, Velopack.UpdateManager>()
                .AddFunc<UniversalAuthLoginViewModel>();
        }

        /// <summary>
        /// A registration added after the scan takes precedence over a scanned transient one when a
        /// single instance is resolved. The scoped view models below therefore keep one instance
        /// per scope even if the scan also registered them.
        /// </summary>
        private static IServiceCollection AddViewModels(this IServiceCollection services)
        {
            // Only this assembly is scanned, so view models and windows defined in referenced
            // libraries are not picked up.
            var assembly = typeof(IoCExtensions).Assembly;

            // Automatically Scan ViewModels and Windows
            services
                .Scan<ObservableObject>(assembly, (isp, t) => isp.AddTransient(t))
                .Scan<Window>(assembly, (isp, t) => isp.AddTransient(t))
                .AddScoped<MainWindowViewModel>();

            // File List
            services
                .AddScoped(isp => new Func<ProjectViewModel?>(() => isp.GetRequiredService<MainWindowViewModel>().CurrentProject))
                .AddScoped<ITimeZoneProvider, CurrentProjectTimeZoneProvider>();

            // The factory creates the narrative report view model on the dispatcher's thread
            // through IDispatcher.Invoke. It then returns the instance with a new
            // RadDocumentManager attached.
            services
                .AddScoped<Func<NarrativeReportToolViewModel>>(isp => () => isp.GetRequiredService<IDispatcher>()
                    .Invoke(() =>
                    {
                        // Constructor arguments come from isp, so NarrativeReportToolViewModel
                        // does not need to be resolved through its own registration.
                        var viewmodel = ActivatorUtilities.CreateInstance<NarrativeReportToolViewModel>(isp);
                        // DocumentManager is assigned after construction, so the view model's
                        // constructor cannot rely on it being set.
                        viewmodel.DocumentManager = new RadDocumentManager();
                        // The value returned by Invoke becomes the factory's result.
                        return viewmodel;
                    }));

            // Playlists
            return services
                .AddScoped<InterrogateTabViewModel>()
                .AddScoped<WorkflowTabViewModel>()
                .AddScoped<DocumentSetViewModel>()
                .AddScoped<IWorkflowHistory, WorkflowHistoryViewModel>()
                .AddScoped<JobProgressViewModel>()
                .AddScoped<HotkeyViewModel>()
                .AddScoped<IPlaylists, PlaylistTabViewModel>()
                .AddPlaylistFactories();
        }

        /// <summary>
        /// Groups the project-map registrations.
        /// </summary>
        private static IServiceCollection AddProjectMap(this IServiceCollection services)
        {
            // One ProjectMapViewModel per scope, which the IProjectMapSaveData registration below
            // reuses.
            services.AddScoped<ProjectMapViewModel>();
            // Playback for the project map, registered behind IPlaybackViewModel.
            services.AddScoped<IPlaybackViewModel, ProjectMapPlaybackViewModel>();

            // Clip creation for the project map.
            services.AddScoped<IProjectMapClipService, ProjectMapClipService>();
            // Forwards IProjectMapSaveData to the scoped ProjectMapViewModel, so both service
            // types give the same object within a scope rather than two separate view models.
            services.AddScoped<IProjectMapSaveData, ProjectMapViewModel>(x => x.GetRequiredService<ProjectMapViewModel>());
            // The collection is returned for chaining.
            return services;
        }

        /// <summary>
        /// Lazy&lt;TService&gt; resolves TService from the creating scope's provider on the first
        /// read of Value and keeps that instance afterwards. This lets IApp be requested before
        /// Application.Current is actually needed.
        /// </summary>
        private static IServiceCollection AddLazy<TService>(this IServiceCollection services)
            => services.AddScoped(sp => new Lazy<TService>(() => sp.GetRequiredService<TService>()));

        /// <summary>
        /// Calls the callback once for every concrete class in the assembly that can be assigned to
        /// TBaseType, and leaves the lifetime to the caller.
        /// </summary>
        private static IServiceCollection Scan<TBaseType>(
            this IServiceCollection services,
            Assembly assembly,
            Action<IServiceCollection, Type> callback)
        {
            // Assignability is tested against this type, so both subclasses and implementers of an
            // interface match.
            var baseType = typeof(TBaseType);

            // The filter keeps non-abstract, non-open-generic classes, which also excludes static
            // classes because those are abstract. It drops delegates and compiler-generated types
            // such as closures and state machines. It also drops any type with no public instance
            // constructor, so a class with only a private constructor is skipped.
            var serviceTypes = assembly
                .DefinedTypes
                .Select(t => t.AsType())
                .Where(t => t.IsClass
                            && !t.IsAbstract
                            && !t.IsGenericTypeDefinition
                            && baseType.IsAssignableFrom(t) &&
                            !t.IsSubclassOf(typeof(Delegate)) &&
                            !t.GetCustomAttributes<CompilerGeneratedAttribute>().Any()
                            && t.GetConstructors(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)
                                .Length > 0
                );

            // Types are visited in the order DefinedTypes returns them, with no deduplication
            // against existing registrations.
            foreach (var serviceType in serviceTypes)
                callback(services, serviceType);

            // The same collection is returned for chaining.
            return services;
        }

        /// <summary>
        /// Returns the OptionsBuilder so callers could add validation. Only configuration.Key, the
        /// last path segment, is passed to the writeable options: for a section "A:B" it passes
        /// "B". For the top-level sections used here, Key equals the full path.
        /// </summary>
        private static OptionsBuilder<TOptions> AddUserOptions<TOptions>(
            this IServiceCollection services,
            IConfigurationSection configuration) where TOptions : class, new()
        {
            // ActivatorUtilities fills the remaining constructor parameters from the container and
            // takes the key as an extra argument. The wrapper is transient, so every resolution is
            // a new instance.
            services.AddTransient<IWriteableOptions<TOptions>>(isp => ActivatorUtilities.CreateInstance<UserSettingsWriteableOptions<TOptions>>(isp, configuration.Key));

            // Binding reads the section each time the options are built, so later configuration
            // layers override the seeded defaults.
            return services.AddOptions<TOptions>().Bind(configuration);
        }

        /// <summary>
        /// Seeds the configuration with the values a new TOptions starts with, so keys exist even
        /// when no other source supplies them.
        /// </summary>
        private static IConfigurationBuilder AddUserDefaults<TOptions>(
            this IConfigurationBuilder builder,
            string section) where TOptions : class, new()
        {
            // The new() constraint supplies the instance. Its constructor and property
            // initializers are the default values.
            var options = new TOptions();
            // All public instance properties that have a setter, of any accessibility, are
            // included. Read-only properties are skipped.
            var properties = options.GetType().GetProperties()
                .Where(p => p.SetMethod is not null);
            
            // Each value is flattened with ToString. For example, an int property Timeout of 30
            // under section "General" becomes "General:Timeout" = "30", and a null value stays
            // null. Nested objects are not expanded into child keys.
            return builder.AddInMemoryCollection(
                from pi in properties
                let key = $"{section}:{pi.Name}"
                let value = pi.GetValue(options)
                select new KeyValuePair<string, string?>(key, value?.ToString())
            );
        }
    }
}
