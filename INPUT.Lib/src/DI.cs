/*
 * Builds this library's dependency-injection setup. AddInputLib registers the core services
 * directly and then calls three private helpers for parsing, indexing and factory delegates. The
 * AddScoped overloads register one implementation under two or three interfaces so that all of
 * them share a single scoped instance. The AddFunc overloads register Func delegates that build a
 * type from caller-supplied arguments plus services taken from the container. Create builds an
 * instance of a type from a provider without that type needing its own registration.
 */
using System.Runtime.Versioning;
using System.Threading;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Lib.Arguments;
using INPUT.Lib.Execution;
using INPUT.Lib.Execution.Processors;
using INPUT.Lib.Execution.Utilities;
using INPUT.Lib.Ffmpeg;
using INPUT.Lib.Indexing;
using INPUT.Lib.Indexing.Remote;
using INPUT.Lib.NodeData;
using INPUT.Lib.CalreroParser;
using INPUT.Lib.CalreroParser.Parsers;
using INPUT.Lib.CalreroParser.Parsers.Airship;
using INPUT.Lib.CalreroParser.Parsers.Av3;
using INPUT.Lib.CalreroParser.Parsers.Baab;
using INPUT.Lib.CalreroParser.Parsers.Blk;
using INPUT.Lib.CalreroParser.Parsers.Bvms;
using INPUT.Lib.CalreroParser.Parsers.ClickIt;
using INPUT.Lib.CalreroParser.Parsers.Cryptovision;
using INPUT.Lib.CalreroParser.Parsers.FL4;
using INPUT.Lib.CalreroParser.Parsers.FormatBuilder;
using INPUT.Lib.CalreroParser.Parsers.FormatBuilder.FileFormatProcessing;
using INPUT.Lib.CalreroParser.Parsers.G64;
using INPUT.Lib.CalreroParser.Parsers.Media;
using INPUT.Lib.CalreroParser.Parsers.Motorola;
using INPUT.Lib.CalreroParser.Parsers.OMC;
using INPUT.Lib.CalreroParser.Parsers.Ocularis;
using INPUT.Lib.CalreroParser.Parsers.Panasonic;
using INPUT.Lib.CalreroParser.Parsers.Qbx;
using INPUT.Lib.CalreroParser.Parsers.Synetics;
using INPUT.Lib.CalreroParser.Parsers.ViewCommander;
using INPUT.Lib.CalreroParser.Parsers.Vision;
using INPUT.Lib.CalreroParser.Parsers.Vicon;
using INPUT.Lib.Properties;
using INPUT.Lib.Serialization;
using INPUT.Lib.Services;
using INPUT.Lib.Services.FileMetadata;
using INPUT.Lib.Services.FileMetadata.Victor;
using INPUT.Lib.Models;
using INPUT.Lib.Telemetry;
using INPUT.Lib.Utilities;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using INPUT.Lib.FileList;
using INPUT.Lib.Settings;
using System.Threading.Tasks;
using Newtonsoft.Json.Serialization;

namespace INPUT.Lib;

/// <summary>
/// Dependency injection class for basic functionality
/// </summary>
public static partial class DI
{
    /// <summary>
    /// These two attributes make the platform-compatibility analyzer warn when the method is called
    /// from code targeting other operating systems.
    /// </summary>
    [SupportedOSPlatform("Windows")]
    [SupportedOSPlatform("Linux")]
    public static IServiceCollection AddInputLib(this IServiceCollection services)
    {
        services.AddLogging();
        // Scoped registration gives each scope its own time zone provider, and that provider is
        // the UTC implementation.
        services.AddScoped<ITimeZoneProvider, UtcTimeZoneProvider>();

        services.AddScoped<ITelemetry, BaseTelemetry>();
        services.AddScoped<ICoreDialogService, CoreDialogService>();

        services.AddCalreroParsing();

        // Every scope receives the same process-wide WeakReferenceMessenger.Default, so messages
        // cross scope boundaries and registered recipients are held only weakly.
        services.AddScoped<IMessenger>(_ => WeakReferenceMessenger.Default);
        services.AddTransient<IFrameTimeConverter, FrameTimeConverter>();
        
        services.AddTransient<IDateTimeProvider, DateTimeProvider>();

        
        services.AddTransient<IFrameProvider, FrameProvider>();
        
        services.AddTransient<IKeyFrameProvider, KeyFrameProvider>();
        services.AddTransient<IFrameStepper, FrameStepper>();

        services.AddScoped<IConcatenateDemuxerService, ConcatenateDemuxerService>();

        // Metadata is read through the ffmpeg-backed implementation, with one instance per scope.
        services.AddScoped<IMetadataService, FfmpegMetadataService>();
        
        services.AddTransient<IManagedFfmpegService, ManagedFfmpegService>();

        services.AddScoped<IFfmpegMetadataExporter, FfmpegMetadataExporter>();

        // The ffmpeg service and the Vision channel fixup service are scoped, so consumers in the
        // same scope share each instance.
        services.AddScoped<IFfmpegService, FfmpegService>();
        services.AddScoped<IVisionChannelFixupService, VisionChannelFixupService>();

        services.AddScoped<IHashingHelper, HashingHelper>();

        services.AddScoped<ITaskRunner, TaskRunner>();

        services.AddTransient<IOutputFormatCodecValidation, OutputFormatCodecValidation>();
        // The processor factory is transient, so each resolution gets a new factory, while the
        // execution service is shared within a scope.
        services.AddTransient<IExecutionProcessorFactory, ExecutionProcessorFactory>();
        services.AddScoped<IExecutionService, ExecutionService>();
        
        services.AddScoped<ITempFileManager, TempFileManager>();

        services.AddScoped<IProcessManager, ProcessManager>();

        // The lambda only runs when NodeNameProcessor is resolved, so registering
        // IProcessFileNameHelper on a later line still works. The processor is built from
        // ProcessOutputFileName of the helper resolved in the same scope.
        services.AddScoped<NodeNameProcessor>(isp => new(isp.GetRequiredService<IProcessFileNameHelper>().ProcessOutputFileName));

        services.AddScoped<IProcessFileNameHelper, ProcessFileNameHelper>();

        services.AddLocalization();
        services.AddScoped<ILocalizer, StringLocalizer>();
        
        // Both the contract resolver and the serializer are transient, so each resolution gets a
        // new instance.
        services.AddTransient<IContractResolver, DefaultContractResolver>();
        services.AddTransient<ISerializer, JsonSerializer>();

        // These calls run after the core registrations above, and they can go in either order
        // because each helper adds only its own services.
        services.AddIndexing();
        services.AddFactories();


        // Open-generic mapping: any constructor that asks for Lazy<T> receives a LazyService<T>,
        // whatever T is.
        services.AddTransient(typeof(Lazy<>), typeof(LazyService<>));
        // Each scope resolves the shared ExternalTools.Default instance instead of constructing a
        // new one.
        services.AddScoped<IExternalTools>(_ => ExternalTools.Default);
        
        return services;
    }

    /// <summary>
    /// Registers the indexing pipeline, where the frame-source factory and memory manager are
    /// transient and the index service is shared per scope.
    /// </summary>
    private static IServiceCollection AddIndexing(this IServiceCollection services)
    {
        services.AddTransient<IIndexFrameSourceFactory, CalreroFrameSourceFactory>();
        services.AddTransient<IIndexMemoryManager, IndexMemoryManager>();
        
        // Indexing requests go to the in-process client implementation.
        services.AddTransient<IIndexingClient, InProcessIndexingClient>();
        services.AddScoped<IIndexService, IndexService>();
        

        return services;
    }

    /// <summary>
    /// Registers the file-loading, parsing, metadata and format-detection services. It also
    /// registers the ordered lists of aggregate formats and metadata providers that consumers
    /// enumerate.
    /// </summary>
    private static IServiceCollection AddCalreroParsing(this IServiceCollection services)
    {
        #region File parsing helpers

        services.AddScoped<IStandardFileFilter, StandardFileFilter>();
        
        services.AddScoped<IZipDetector, ZipDetector>();
        
        services.AddScoped<IPreprocessor, FormatPreprocessor>();
        
        services.AddScoped<IFileLoader, FileLoader>();

        #endregion

        #region Parsers

        services.AddScoped<ITranscoder, Transcoder>();
        services.AddScoped<IFileAggregator, FileAggregator>();
        // The lambda converts directly to an ExtractZip delegate, and that single delegate
        // instance is registered. It wraps the given file in a FileItem, returns it as an
        // already-completed task, and ignores its second argument.
        services.AddSingleton<ExtractZip>((fi, _) =>  Task.FromResult((AggregatorItemBase)new FileItem(fi)));

        

        // BLK is the only format with a scoped interface registration. The BlkAggregate in the
        // aggregate list further down is a separate instance built by Create, not this scoped one.
        services.AddScoped<IBlkAggregate, BlkAggregate>(); // BLK
        
        services.AddTransient<ISyneticsParser, SyneticsParser>(); // DVT
        
        
        services.AddTransient<IQbxParser, QbxParser>();  // QBX/QDX
        
        services.AddTransient<IG64FileParser, G64FileParser>();   // G64X/REX
        
        services.AddTransient<IAirshipParser, AirshipParser>();
        
        // The three Av3 formats are registered as concrete types, with no interface, so they can
        // be resolved by class.
        services.AddTransient<Av3wFormat>();
        services.AddTransient<Av3vFormat>();
        services.AddTransient<Av3aFormat>();
        services.AddScoped<IAv3Descrambler, Av3Descrambler>();

        #endregion

        #region Metadata

        services.AddScoped<IFileMetadataService, FileMetadataService>();
        // The provider list is built explicitly. Each resolution creates new provider instances
        // through Create, which needs no registration for VictorFileMetadataProvider.
        services.AddTransient<IEnumerable<IFileMetadataProvider>>(isp => [
                isp.Create<VictorFileMetadataProvider>()
        ]);

        #endregion

        // Each resolution builds a new list with new aggregate instances, in the order written
        // here, which is the order consumers enumerate them. Create lets these concrete types be
        // built without each one being registered.
        services.AddTransient<IEnumerable<IAggregateFormat>>(isp => [
            isp.Create<Av3Aggregate>(),
            isp.Create<BlkAggregate>(),
            isp.Create<Fl4Aggregate>(),
            isp.Create<AirshipAggregate>(),
            isp.Create<OcularisAggregate>(),
            isp.Create<BaabAggregate>(),
            isp.Create<BvmsAggregate>(),
            isp.Create<SyneticsAggregate>(),
            isp.Create<ViconAggregate>(),
            isp.Create<CryptovisionParser>(),
            isp.Create<MediaAggregate>(),
            isp.Create<ViewCommanderAggregate>(),
            isp.Create<ClickItAggregate>(),
            isp.Create<OmcAggregate>(),
            isp.Create<MotorolaAggregate>(),
            isp.Create<PanasonicMp4Aggregate>()
        ]);
        // StandardFormats serves as the factory method and is called with the provider on every
        // resolution.
        services.AddTransient<IEnumerable<IFormat>>(FormatDetector.StandardFormats);
    
        services.AddTransient<IMergeStreamsService, MergeStreamsService>();
        services.AddScoped<IPtsInjectService, PtsInjectionService>();
        services.AddScoped<ICalreroParser, CalreroParser.CalreroParser>();
        services.AddScoped<IFormatDetector, FormatDetector>();

        services.AddTransient<IFrameProcessor, FormatBuilderFrameProcessor>();
        // Singleton, so one format collection is shared by all scopes for the life of the
        // container.
        services.AddSingleton<IFileFormatCollection, FileFormatManager>();


        return services;
    }

    /// <summary>
    /// Registers <typeparamref name="TInterface1"/>, <typeparamref name="TInterface2"/> with <typeparamref name="TImplementation"/>
    /// </summary>
    /// <typeparam name="TInterface1">The first registry of implementation</typeparam>
    /// <typeparam name="TInterface2">The second registry of implementation</typeparam>
    /// <typeparam name="TImplementation">The implementation to register</typeparam>
    /// <param name="services">The service collection</param>
    /// <returns>An <see cref="IServiceCollection"/> with <typeparamref name="TInterface1"/>, <typeparamref name="TInterface2"/> with <typeparamref name="TImplementation"/></returns>
    public static IServiceCollection AddScoped<TInterface1,TInterface2,TImplementation>(this IServiceCollection services) where TInterface1:class where TInterface2:class where TImplementation:class, TInterface1, TInterface2
    {
        // The concrete type is registered once, and both interfaces forward to it. Without the
        // forwarding lambdas, each interface would create its own separate scoped instance.
        return services.AddScoped<TImplementation>()
            .AddScoped<TInterface1>(isp=>isp.GetRequiredService<TImplementation>())
            .AddScoped<TInterface2>(isp=>isp.GetRequiredService<TImplementation>());
    }
    
    /// <summary>
    /// Registers <typeparamref name="TInterface1"/>, <typeparamref name="TInterface2"/> with <typeparamref name="TImplementation"/> using a provided implementation factory
    /// </summary>
    /// <typeparam name="TInterface1">The first registry of implementation</typeparam>
    /// <typeparam name="TInterface2">The second registry of implementation</typeparam>
    /// <typeparam name="TImplementation">The implementation to register</typeparam>
    /// <param name="services">The service collection</param>
    /// <param name="implementationFactory">The factory to create the implementation</param>
    /// <returns>An <see cref="IServiceCollection"/> with <typeparamref name="TInterface1"/>, <typeparamref name="TInterface2"/> with <typeparamref name="TImplementation"/></returns>
    public static IServiceCollection AddScoped<TInterface1,TInterface2,TImplementation>(this IServiceCollection services, Func<IServiceProvider, TImplementation> implementationFactory) where TInterface1:class where TInterface2:class where TImplementation:class, TInterface1, TInterface2
    {
        // The caller's factory builds the single scoped implementation, and both interfaces
        // resolve to whatever that factory returned.
        return services.AddScoped(implementationFactory)
            .AddScoped<TInterface1>(isp=>isp.GetRequiredService<TImplementation>())
            .AddScoped<TInterface2>(isp=>isp.GetRequiredService<TImplementation>());
    }

    /// <summary>
    /// Registers <typeparamref name="TInterface1"/>, <typeparamref name="TInterface2"/>, <typeparamref name="TInterface3"/> with <typeparamref name="TImplementation"/>
    /// </summary>
    /// <typeparam name="TInterface1">The first registry of implementation</typeparam>
    /// <typeparam name="TInterface2">The second registry of implementation</typeparam>
    /// <typeparam name="TInterface3">The third registry of implementation</typeparam>
    /// <typeparam name="TImplementation">The implementation to register</typeparam>
    /// <param name="services">The service collection</param>
    /// <returns>An <see cref="IServiceCollection"/> with <typeparamref name="TInterface1"/>,
    /// <typeparamref name="TInterface2"/>, <typeparamref name="TInterface3"/> with
    /// <typeparamref name="TImplementation"/></returns>
    public static IServiceCollection AddScoped<TInterface1, TInterface2, TInterface3, TImplementation>(
        this IServiceCollection services) where TInterface1 : class where TInterface2 : class where TInterface3 : class 
        where TImplementation : class, TInterface1, TInterface2, TInterface3
    {
        // Builds on the two-interface overload and forwards a third interface to the same scoped
        // instance.
        return services.AddScoped<TInterface1, TInterface2, TImplementation>()
            .AddScoped<TInterface3>(isp => isp.GetRequiredService<TImplementation>());
    }

    private static IServiceCollection AddFactories(this IServiceCollection services)
    {
        // For each registration, the last type argument is the type built and the earlier ones are
        // the caller-supplied constructor arguments. For example, Func<FileInputNodeData,
        // ITransientFrameSource, SeekMode, RemoteIndex> takes three values from the caller.
        return services
            .AddFunc<CalreroParseResult, FfmpegMetadata, CalreroIndexFrameSource>()
            .AddFunc<FormatBuilder, AceFileFormat>()
            .AddFunc<FileInputNodeData, FileNodeIndexFrameSource>()
            .AddFunc<IIndexFrameSource, Indexing.Index>()
            .AddFunc<FileInputNodeData, ITransientFrameSource, SeekMode, RemoteIndex>()
            
            ;
    }

    public static IServiceCollection AddFunc<TReturn>(this IServiceCollection services)
    {
        // The factory is compiled on first use, and only once per AddFunc call;
        // ExecutionAndPublication makes sure only one thread runs CreateFactory. The empty type
        // list means the container supplies every constructor parameter.
        Lazy<ObjectFactory<TReturn>> factory = new(static () =>
            ActivatorUtilities.CreateFactory<TReturn>([]), LazyThreadSafetyMode.ExecutionAndPublication);

        // Because of TryAdd, an existing Func<TReturn> registration is kept and this one is
        // skipped. The delegate captures the provider that resolved it, so dependencies come from
        // that provider's scope.
        services.TryAddTransient<Func<TReturn>>(isp =>
            () => factory.Value(isp, []));

        return services;
    }
    
    
    public static IServiceCollection AddFunc<T1,TReturn>(this IServiceCollection services)
    {
        // typeof(T1) tells CreateFactory that one constructor parameter of that type comes from
        // the caller. For example, with FileInputNodeData and FileNodeIndexFrameSource, calling
        // func(data) builds the frame source with data and resolves its other parameters.
        Lazy<ObjectFactory<TReturn>> factory = new(static () =>
            ActivatorUtilities.CreateFactory<TReturn>([typeof(T1)]), LazyThreadSafetyMode.ExecutionAndPublication);

        services.TryAddTransient<Func<T1, TReturn>>(isp =>
            (t1) => factory.Value(isp, [t1]));

        return services;
    }
    
    
    public static IServiceCollection AddFunc<T1,T2,TReturn>(this IServiceCollection services)
    {
        // The argument types are listed in the same order as the values passed at call time, t1
        // then t2.
        Lazy<ObjectFactory<TReturn>> factory = new(static () =>
            ActivatorUtilities.CreateFactory<TReturn>([typeof(T1), typeof(T2)]), LazyThreadSafetyMode.ExecutionAndPublication);

        services.TryAddTransient<Func<T1, T2, TReturn>>(isp =>
            (t1, t2) => factory.Value(isp, [t1, t2]));

        return services;
    }
    
    public static IServiceCollection AddFunc<T1, T2, T3, TReturn>(this IServiceCollection services)
    {
        // Used for RemoteIndex: the FileInputNodeData, ITransientFrameSource and SeekMode values
        // are passed in that order.
        Lazy<ObjectFactory<TReturn>> factory = new(static () =>
            ActivatorUtilities.CreateFactory<TReturn>([typeof(T1), typeof(T2), typeof(T3)]), LazyThreadSafetyMode.ExecutionAndPublication);

        services.TryAddTransient<Func<T1, T2, T3, TReturn>>(isp =>
            (t1, t2, t3) => factory.Value(isp, [t1, t2, t3]));

        return services;
    }

    /// <summary>
    /// The caller's arguments are matched to constructor parameters by type, and the remaining
    /// parameters are resolved from the provider.
    /// </summary>
    public static TService Create<TService>(this IServiceProvider provider, params object[] arguments) =>
        ActivatorUtilities.CreateInstance<TService>(provider, arguments);
}
