/*
 * Extends Json.NET's default contract resolver with access to the dependency injection container.
 * It keeps the built service provider, the service collection it came from and a logger, and can
 * tell whether a type is registered as a service.
 */
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json.Serialization;

namespace INPUT.Serialization;

public sealed class IoCContractResolver : DefaultContractResolver
{
    public IoCContractResolver(
        IServiceProvider provider,
        IServiceCollection services,
        ILogger<IoCContractResolver> logger)
    {
        _Provider = provider;
        _Logger = logger;
        _Services = services;
    }

    /// <summary>
    /// Matches the type exactly against each descriptor's ServiceType. Hits are cached in
    /// _Registered so later checks skip the scan, while misses are scanned again on every call.
    /// </summary>
    private bool IsRegistered(Type objectType)
    {
        if (_Registered.Contains(objectType))
        {
            return true;
        }

        if (_Services.Any(sd => sd.ServiceType == objectType))
        {
            _Registered.Add(objectType);
            return true;
        }

        return false;
    }

    private readonly ILogger _Logger;
    private readonly IServiceProvider _Provider;
    private readonly IServiceCollection _Services;
    private readonly HashSet<Type> _Registered = [];
}
