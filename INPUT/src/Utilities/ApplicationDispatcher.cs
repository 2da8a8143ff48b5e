using System.Windows;
using System.Windows.Threading;
using INPUT.Interfaces;

namespace INPUT.Utilities;

/// <inheritdoc cref="IDispatcher" />
/// <summary>
///     Wraps <see cref="Application.Dispatcher" /> so ViewModels can access it via the <see cref="IDispatcher" />
///     interface.
/// </summary>
public record ApplicationDispatcher : IDispatcher
{
    /// <summary>
    /// The factory runs only on first use, so this wrapper can be built before the application's
    /// dispatcher exists. Lazy's default mode runs the factory at most once even under concurrent
    /// first access. If the factory throws, that exception is cached and rethrown on every later
    /// access.
    /// </summary>
    private readonly Lazy<Dispatcher> _UnderlyingDispatcher;

    /// <summary>
    ///     Wraps <see cref="Application.Dispatcher" /> so ViewModels can access it via the <see cref="IDispatcher" />
    ///     interface.
    /// </summary>
    public ApplicationDispatcher(Func<Dispatcher> dispatcher)
    {
        _UnderlyingDispatcher = new Lazy<Dispatcher>(dispatcher);
    }

    /// <inheritdoc />
    public bool CheckAccess() => UnderlyingDispatcher.CheckAccess();

    /// <inheritdoc />
    public void Invoke(Action action) => UnderlyingDispatcher.Invoke(action);

    /// <inheritdoc />
    public T Invoke<T>(Func<T> func) => UnderlyingDispatcher.Invoke(func);

    /// <inheritdoc />
    public async Task InvokeAsync(Action action) => await UnderlyingDispatcher.InvokeAsync(action).Task.ConfigureAwait(false);

    /// <inheritdoc />
    public async Task InvokeAsync(Func<Task> func) => await UnderlyingDispatcher.Invoke(func).ConfigureAwait(false);

    /// <inheritdoc />
    public async Task<T> InvokeAsync<T>(Func<T> func) => await UnderlyingDispatcher.InvokeAsync(func).Task.ConfigureAwait(false);

    /// <inheritdoc />
    public async Task<T> InvokeAsync<T>(Func<Task<T>> func) => await UnderlyingDispatcher.Invoke(func).ConfigureAwait(false);

    /// <summary>
    /// Every member reads this property, so the first call to any of them triggers the factory.
    /// </summary>
    public Dispatcher UnderlyingDispatcher => _UnderlyingDispatcher.Value;
}
