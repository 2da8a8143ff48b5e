using Microsoft.Extensions.DependencyInjection;
using INPUT.ViewModels.Nodes;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Interfaces;

namespace INPUT.ViewModels.Playlists;

/// <summary>
/// Provides extension methods for registering playlist-related item factories in an <see cref="IServiceCollection"/>.
/// </summary>
/// <remarks>These extension methods are intended to simplify dependency injection configuration for playlist item
/// creation. Use them to add playlist item factories, which create playlist items specialized for particular node types,
/// to the service collection during application startup.</remarks>
public static class PlaylistFactoryExtensions
{
    public static IServiceCollection AddPlaylistFactories(this IServiceCollection services)
    {
        // Scoped, so each scope gets its own factory whose delegate resolves the messenger and
        // file list from that scope.
        _ = services.AddScoped(isp => new PlaylistItemFactory(node =>
                                                              {
                                                                  // Every node yields a new item; nothing is cached,
                                                                  // so one node can produce several distinct items.
                                                                  return new PlaylistItemViewModel(node,
                                                                      isp.GetRequiredService<IMessenger>(),
                                                                      isp.GetRequiredService<IFileList>());
                                                              }));

        return services;
    }
}
