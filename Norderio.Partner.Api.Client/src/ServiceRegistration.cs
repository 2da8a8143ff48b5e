using System.Net.Http.Headers;
using System.Text.Json;
using System.Text.Json.Serialization;
using Norderio.Partner.Api.Client.Authentication;
using Norderio.Partner.Api.Client.Cases.Api;
using Norderio.Partner.Api.Client.Categories.Api;
using Norderio.Partner.Api.Client.Eforms.Api;
using Norderio.Partner.Api.Client.ExtendedAccess;
using Norderio.Partner.Api.Client.Evidence.Api;
using Norderio.Partner.Api.Client.Shared;
using Norderio.Partner.Api.Client.Shared.Utility;
using Norderio.Partner.Api.Client.Transcription.Api;
using Norderio.Partner.Api.Client.Users.Api;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Polly;


namespace Norderio.Partner.Api.Client;

/// <summary>
/// Extension methods to include the C# client externally in Dependency Injection
/// </summary>
public static class ServiceRegistration
{
    /// <summary>
    /// Public so callers can refer to the policy by this key.
    /// </summary>
    public const string RetryOnUnauthorizedPolicyKey = "RetryOnUnauthorized";
    /// <summary>
    /// Public so callers can refer to the named HttpClient by this name.
    /// </summary>
    public const string NorderioPartnerApiHttpClientName = "Norderio.PartnerApi.Client";

    private static void AddGeneratedCasesClients(IServiceCollection services)
    {
        services.AddScoped<Cases.Api.DiscoverApi>(provider =>
        {
            // Each scope gets a fresh HttpClient from the factory, so DefaultRequestHeaders
            // changes made for one API do not leak into the others.
            HttpClient httpClient = provider.GetRequiredService<IHttpClientFactory>().CreateClient(NorderioPartnerApiHttpClientName);
            Configuration configuration = provider.GetRequiredService<Configuration>();
            return new Cases.Api.DiscoverApi(httpClient, configuration, null);
        });

        services.AddScoped<Cases.Api.ManageApi>(provider =>
        {
            HttpClient httpClient = provider.GetRequiredService<IHttpClientFactory>().CreateClient(NorderioPartnerApiHttpClientName);
            // An extra default header is sent only by this client; the Discover and Share clients
            // in this group do not add it.
            httpClient.DefaultRequestHeaders.Add("X-Unreadable", "unreadable");
            Configuration configuration = provider.GetRequiredService<Configuration>();
            return new Cases.Api.ManageApi(httpClient, configuration, null);
        });

        services.AddScoped<Cases.Api.ShareApi>(provider =>
        {
            HttpClient httpClient = provider.GetRequiredService<IHttpClientFactory>().CreateClient(NorderioPartnerApiHttpClientName);
            Configuration configuration = provider.GetRequiredService<Configuration>();
            return new Cases.Api.ShareApi(httpClient, configuration, null);
        });

        // The aggregate depends on the three scoped clients registered above, so it must share
        // their lifetime or a shorter one.
        services.AddScoped<ICasesApi, CasesApi>();
    }

    private static void AddGeneratedUsersClients(IServiceCollection services)
    {
        services.AddScoped<Users.Api.DiscoverApi>(provider =>
        {
            HttpClient httpClient = provider.GetRequiredService<IHttpClientFactory>().CreateClient(NorderioPartnerApiHttpClientName);
            Configuration configuration = provider.GetRequiredService<Configuration>();
            return new Users.Api.DiscoverApi(httpClient, configuration, null);
        });

        services.AddScoped<Users.Api.ManageApi>(provider =>
        {
            HttpClient httpClient = provider.GetRequiredService<IHttpClientFactory>().CreateClient(NorderioPartnerApiHttpClientName);
            Configuration configuration = provider.GetRequiredService<Configuration>();
            return new Users.Api.ManageApi(httpClient, configuration, null);
        });

        services.AddScoped<IUsersApi, UsersApi>();
    }

    private static void AddGeneratedEvidenceClients(IServiceCollection services)
    {
        services.AddScoped<Evidence.Api.DiscoverApi>(provider =>
        {
            HttpClient httpClient = provider.GetRequiredService<IHttpClientFactory>().CreateClient(NorderioPartnerApiHttpClientName);
            Configuration configuration = provider.GetRequiredService<Configuration>();
            return new Evidence.Api.DiscoverApi(httpClient, configuration, null);
        });

        services.AddScoped<Evidence.Api.ShareApi>(provider =>
        {
            HttpClient httpClient = provider.GetRequiredService<IHttpClientFactory>().CreateClient(NorderioPartnerApiHttpClientName);
            Configuration configuration = provider.GetRequiredService<Configuration>();
            return new Evidence.Api.ShareApi(httpClient, configuration, null);
        });

        services.AddScoped<Evidence.Api.OrganizeApi>(provider =>
        {
            HttpClient httpClient = provider.GetRequiredService<IHttpClientFactory>().CreateClient(NorderioPartnerApiHttpClientName);
            httpClient.DefaultRequestHeaders.Add("X-Unreadable", "unreadable");
            Configuration configuration = provider.GetRequiredService<Configuration>();
            return new Evidence.Api.OrganizeApi(httpClient, configuration, null);
        });

        services.AddScoped<Evidence.Api.UploadStoreApi>(provider =>
        {
            HttpClient httpClient = provider.GetRequiredService<IHttpClientFactory>().CreateClient(NorderioPartnerApiHttpClientName);
            httpClient.DefaultRequestHeaders.Add("X-Unreadable", "unreadable");
            Configuration configuration = provider.GetRequiredService<Configuration>();
            return new Evidence.Api.UploadStoreApi(httpClient, configuration, null);
        });

        services.AddScoped<IEvidenceApi, EvidenceApi>();
    }

    private static void AddGeneratedTranscriptionClients(IServiceCollection services)
    {
        services.AddScoped<Transcription.Api.DiscoverApi>(provider =>
        {
            HttpClient httpClient = provider.GetRequiredService<IHttpClientFactory>().CreateClient(NorderioPartnerApiHttpClientName);
            Configuration configuration = provider.GetRequiredService<Configuration>();
            // The transcription clients add TranscriptionDateTimeConverter to their serializer
            // settings; the other API groups keep the default date handling.
            return new Transcription.Api.DiscoverApi(httpClient, configuration, null)
            {
                ApiClient = { SerializerSettings = { Converters = { new TranscriptionDateTimeConverter() } } }
            };
        });

        services.AddScoped<Transcription.Api.ManageApi>(provider =>
        {
            HttpClient httpClient = provider.GetRequiredService<IHttpClientFactory>().CreateClient(NorderioPartnerApiHttpClientName);
            Configuration configuration = provider.GetRequiredService<Configuration>();
            return new Transcription.Api.ManageApi(httpClient, configuration, null)
            {
                ApiClient = { SerializerSettings = { Converters = { new TranscriptionDateTimeConverter() } } }
            };
        });

        services.AddScoped<ITranscriptionApi, TranscriptionApi>();
    }

    private static void AddGeneratedEformsClients(IServiceCollection services)
    {
        services.AddScoped<Eforms.Api.DiscoverApi>(provider =>
        {
            HttpClient httpClient = provider.GetRequiredService<IHttpClientFactory>().CreateClient(NorderioPartnerApiHttpClientName);
            Configuration configuration = provider.GetRequiredService<Configuration>();
            return new Eforms.Api.DiscoverApi(httpClient, configuration, null);
        });

        services.AddScoped<IEformsApi, EformsApi>();
    }

    private static void AddGeneratedCategoriesClients(IServiceCollection services)
    {
        services.AddScoped<Categories.Api.DiscoverApi>(provider =>
        {
            HttpClient httpClient = provider.GetRequiredService<IHttpClientFactory>().CreateClient(NorderioPartnerApiHttpClientName);
            Configuration configuration = provider.GetRequiredService<Configuration>();
            return new Categories.Api.DiscoverApi(httpClient, configuration, null);
        });

        services.AddScoped<Categories.Api.ManageApi>(provider =>
        {
            HttpClient httpClient = provider.GetRequiredService<IHttpClientFactory>().CreateClient(NorderioPartnerApiHttpClientName);
            httpClient.DefaultRequestHeaders.Add("X-Unreadable", "unreadable");
            Configuration configuration = provider.GetRequiredService<Configuration>();
            return new Categories.Api.ManageApi(httpClient, configuration, null);
        });

        services.AddScoped<ICategoriesApi, CategoriesApi>();
    }

    private static void AddGeneratedMediaClients(IServiceCollection services)
    {
        // Media has no separate generated clients; the factory builds MediaApi directly and passes
        // no third constructor argument.
        services.AddScoped<IMediaApi, MediaApi>(provider =>
        {
            HttpClient httpClient = provider.GetRequiredService<IHttpClientFactory>().CreateClient(NorderioPartnerApiHttpClientName);
            Configuration configuration = provider.GetRequiredService<Configuration>();
            return new MediaApi(httpClient, configuration);
        });
    }

    /// <summary>
    /// Registers all generated API services using JSON serialization
    /// </summary>
    /// <param name="services">The service collection to add the services to</param>
    /// <remarks>
    /// This configuration is specifically designed to work with web applications/Dependency Injection
    /// containers. For console applications or other scenarios, please manually configure the client
    /// as shown in the example.
    /// </remarks>
    private static void AddPartnerClient(IServiceCollection services)
    {
        // Register Configuration where it can be injected into Minimal APIs
        services.AddScoped<Configuration>();

        // Register all generated API services
        AddGeneratedCasesClients(services);
        // Registration order does not matter here because each resolution happens lazily when the
        // container is asked for the service.
        AddGeneratedTranscriptionClients(services);
        AddGeneratedUsersClients(services);
        AddGeneratedEvidenceClients(services);
        AddGeneratedEformsClients(services);
        AddGeneratedCategoriesClients(services);
        AddGeneratedMediaClients(services);

        // Scoped like the per-area APIs it depends on; a singleton here would capture scoped
        // services.
        services.AddScoped<IPartnerClient, PartnerClient>();
    }

    /// <summary>
    /// Registers the partner client: the named HttpClient with its retry, base-address and auth
    /// handlers, the OAuth client and token manager, every generated API and <see cref="IPartnerClient"/>.
    /// </summary>
    /// <param name="services">The service collection to add the services to</param>
    /// <param name="configureOptions">Optional action to configure <see cref="PartnerApiClientOptions"/></param>
    public static void AddNorderioPartnerClient(this IServiceCollection services, Action<PartnerApiClientOptions>? configureOptions)
    {
        AddNorderioPartnerShared(services, configureOptions);
        services.AddNorderioPartnerAuthentication();
        AddPartnerClient(services);

        // BaseAddressHandler and OAuthClient take the options themselves, not IOptions<>.
        services.TryAddSingleton(provider => provider.GetRequiredService<IOptions<PartnerApiClientOptions>>().Value);
    }

    /// <summary>
    /// Registers the OAuth client, the token manager and the optional client options
    /// </summary>
    /// <param name="services">The service collection to add the services to</param>
    /// <param name="configureOptions">Optional action to configure <see cref="PartnerApiClientOptions"/></param>
    private static void AddNorderioPartnerAuthentication(this IServiceCollection services, Action<PartnerApiClientOptions>? configureOptions = null)
    {
        // Registered scoped and also as a typed HttpClient; the singleton authentication handlers
        // resolve it from the root provider, so they hold one instance for the application's
        // lifetime.
        services.AddScoped<OAuthClient>();
        // The base address is read from the options when the typed client is created, so it
        // reflects any Configure call, including one made after this registration.
        services.AddHttpClient<OAuthClient>((isp, client) =>
        {
            PartnerApiClientOptions options = isp.GetRequiredService<IOptions<PartnerApiClientOptions>>().Value;
            client.BaseAddress = options.BaseAddress;
        });
        
        // Singleton so every scope and the retry policy see the same token state.
        services.AddSingleton<ITokenManager, InMemoryTokenManager>();

        // With no action, PartnerApiClientOptions keeps whatever other Configure calls set, or its
        // defaults.
        if (configureOptions != null)
        {
            services.Configure<PartnerApiClientOptions>(configureOptions);
        }
    }

    /// <summary>
    /// Configure and register DI container services required for OAuth properties; client_credentials grant
    /// </summary>
    /// <param name="services"></param>
    /// <param name="partnerId">Unique identifier for the partner authentication client</param>
    /// <param name="clientId">Client identifier for the token request</param>
    /// <param name="clientSecret">Client secret for the token request</param>
    public static void AddNorderioAuthClient(this IServiceCollection services, string partnerId, string clientId, string clientSecret)
    {
        // Only null is rejected; empty strings pass through to the token request.
        ArgumentNullException.ThrowIfNull(partnerId);
        ArgumentNullException.ThrowIfNull(clientId);
        ArgumentNullException.ThrowIfNull(clientSecret);

        services.AddSingleton<ClientCredentialsAuthenticationHandler>(provider =>
            new ClientCredentialsAuthenticationHandler(
                provider.GetRequiredService<ITokenManager>(),
                provider.GetRequiredService<OAuthClient>(),
                partnerId,
                clientId,
                clientSecret
            )
        );

        // Forwards to the concrete singleton so both service types resolve to one handler instance
        // and share its state.
        services.AddSingleton<IAuthenticationHandler>(provider => provider.GetRequiredService<ClientCredentialsAuthenticationHandler>());
    }

    /// <summary>
    /// Configure and register DI container services required for OAuth; universal-auth PKCE flow
    /// </summary>
    /// <param name="services"></param>
    /// <param name="clientId">Client identifier for the token request</param>
    /// <param name="redirectUri">URL redirect user flow after authentication successful sign on</param>
    /// <param name="loginSuccessHtml">HTML response for browser on successful sign on</param>
    /// <param name="agencyDomain">Optional agency name</param>
    public static void AddNorderioAuthClient(this IServiceCollection services, string clientId, Uri redirectUri, string loginSuccessHtml, string? agencyDomain = null)
    {
        // Only null is rejected; an empty client id or HTML string passes through.
        ArgumentNullException.ThrowIfNull(clientId);
        ArgumentNullException.ThrowIfNull(redirectUri);
        ArgumentNullException.ThrowIfNull(loginSuccessHtml);
 
       services.AddSingleton<UniversalAuthAuthenticationHandler>(provider =>
           new UniversalAuthAuthenticationHandler(
               provider.GetRequiredService<ITokenManager>(),
               provider.GetRequiredService<OAuthClient>(),
               clientId,
               redirectUri,
               loginSuccessHtml,
               provider.GetRequiredService<ILogger<UniversalAuthAuthenticationHandler>>()) {
               AgencyDomain = agencyDomain
           });
       
        // Both interfaces forward to the same singleton, so agency-specific calls and token
        // refreshes act on one handler. Calling both AddNorderioAuthClient overloads adds two
        // IAuthenticationHandler registrations, and the last one registered is the one resolved.
        services.AddSingleton<IAuthenticationHandler>(provider => provider.GetRequiredService<UniversalAuthAuthenticationHandler>());
        services.AddSingleton<IAgencyAuthenticationHandler>(provider => provider.GetRequiredService<UniversalAuthAuthenticationHandler>());
    }

    /// <summary>
    /// Add services required for Extended Access services like determining user agency region
    /// </summary>
    /// <param name="services"></param>
    public static void AddExtendedAccessServices(this IServiceCollection services)
    {
        // Add HttpClient for IRegionCodeProvider
        services.AddHttpClient<RegionCodeProvider>();

        // Register IRegionCodeProvider
        services.AddSingleton<IRegionCodeProvider>(provider => provider.GetRequiredService<RegionCodeProvider>());
    }

    /// <summary>
    /// Registers all generated API services using specified JSON serialization settings.
    /// </summary>
    /// <param name="services">The service collection to add the services to</param>
    /// <param name="configureOptions">Optional action to configure <see cref="PartnerApiClientOptions"/></param>
    private static void AddNorderioPartnerShared(IServiceCollection services, Action<PartnerApiClientOptions>? configureOptions = null)
    {
        // Register Polly policy registry
        services.AddPolicyRegistry((provider, registry) =>
        {
            // Add standard HTTP resilience policy
            registry.Add(RetryOnUnauthorizedPolicyKey, GetRetryPolicy(provider));
        });

        // Register named HttpClient with retry policy
        services.AddHttpClient(NorderioPartnerApiHttpClientName)
            .ConfigureHttpClient(client =>
            {
                // Every request from this named client carries this request-id header with a fixed
                // value.
                client.DefaultRequestHeaders.Add(PartnerApiClientOptions.RequestIdHeader, "unreadable");
            })
            .AddPolicyHandlerFromRegistry(RetryOnUnauthorizedPolicyKey)
            .AddBaseAddressHandler()
            .AddAuthHandler();

        // Register PartnerApiClientOptions
        if (configureOptions != null)
        {
            services.Configure<PartnerApiClientOptions>(configureOptions);
        }

        // Configure JsonSerializerOptions
        AddJsonSerialization(services);
    }

    /// <summary>
    /// Configure the DI container with the JSON serializers
    /// </summary>
    /// <param name="services">The Dependency Injection container</param>
    private static void AddJsonSerialization(IServiceCollection services)
    {
        // Register JSON serializer options
        services.TryAddSingleton(provider =>
        {
            // Every JsonConverter registered in the container is added, including the
            // JsonStringEnumConverter registered below; TryAddEnumerable keeps that converter from
            // being added twice.
            IEnumerable<JsonConverter> converters = provider.GetServices<JsonConverter>();
            JsonSerializerOptions options = new JsonSerializerOptions();
            foreach (JsonConverter converter in converters)
            {
                options.Converters.Add(converter);
            }

            return options;
        });

        // Add common converters
        services.TryAddEnumerable(ServiceDescriptor.Singleton<JsonConverter>(new JsonStringEnumConverter()));
    }

    /// <summary>
    /// Get a Polly policy to retry a prior Http round trip to back-end services.
    /// </summary>
    /// <remarks>
    /// The request is retried once after an <see cref="HttpRequestException"/>, an unauthorized
    /// response or a not-found response. Before the retry the current token is marked as failed
    /// and, when an authentication handler is registered, a new token is requested.
    /// </remarks>
    private static IAsyncPolicy<HttpResponseMessage> GetRetryPolicy(IServiceProvider provider)
    {
        // Retries at most once. A 401, a 404 on any path except the root, or an
        // HttpRequestException triggers the retry, so a second failure of the same kind is
        // returned to the caller unchanged.
        return Policy
            .Handle<HttpRequestException>()
            .OrResult<HttpResponseMessage>(msg =>
                msg.StatusCode == System.Net.HttpStatusCode.Unauthorized || IsNotFoundResponse(msg))
            .RetryAsync(1, async (exception, attempt) => {
                // Resolved from the root provider passed to the registry, so the token manager and
                // authentication handler must be singletons; both are registered that way by the
                // AddNorderioAuthClient overloads and AddNorderioPartnerAuthentication.
                ITokenManager tokenManager = provider.GetRequiredService<ITokenManager>();
                // The current token is marked as failed before a new one is requested, even when
                // the trigger was a 404 or a transport exception rather than a 401.
                tokenManager.AuthenticationFailure();
                // GetService rather than GetRequiredService: without an AddNorderioAuthClient call
                // there is no handler, and the retry is sent after only marking the failure.
                IAuthenticationHandler? handler = provider.GetService<IAuthenticationHandler>();
                if (handler != null)
                {
                    // CancellationToken.None is used because the retry callback receives no token;
                    // a slow sign-in here cannot be cancelled by the caller.
                    TokenResponse token =
                        await handler.GetAuthTokenAsync(CancellationToken.None).ConfigureAwait(false);
                    tokenManager.AuthenticationSuccess(token);
                }
            });
    }

    /// <summary>
    /// Return <c>true</c> if the response is a not-found response for a request
    /// whose path is not the root path.
    /// </summary>
    /// <param name="response">The HTTP round-trip completed response</param>
    /// <returns>
    /// <c>true</c> if the response is not found and the request path is not the root path.
    /// </returns>
    internal static bool IsNotFoundResponse(HttpResponseMessage response)
    {
        // A 404 on the root path is not treated as retryable; only a 404 on a deeper path counts.
        // For example, a 404 for "/" returns false, while a 404 for "/cases/42" returns true.
        if (response.StatusCode == System.Net.HttpStatusCode.NotFound)
        {
            // When the response has no request message or URI, the path is null, which is not "/",
            // so the 404 counts as retryable.
            string? requestUriPath = response.RequestMessage?.RequestUri?.AbsolutePath;
            if (requestUriPath == "/")
            {
                return false;
            }

            return true;
        }

        return false;
    }
}
