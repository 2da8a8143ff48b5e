using Microsoft.Extensions.DependencyInjection;

namespace INPUT.Lib.Utilities;

/// <summary>
/// A <see cref="Lazy{T}"/> that resolves <typeparamref name="T"/> from the container the first
/// time its value is read.
/// </summary>
public class LazyService<T>(IServiceProvider provider) : Lazy<T>(provider.GetRequiredService<T>) where T : notnull
{
}
