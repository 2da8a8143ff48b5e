using System;

namespace Norderio.Partner.Api.Client.Shared.Utility;

/// <summary>
/// An <see cref="IProgress{T}"/> that calls its handler at once on the reporting thread.
/// </summary>
public class SimpleProgress<T> : IProgress<T>
{
    private readonly Action<T> _Handler;

    /// <summary>
    /// Creates a progress receiver calling <paramref name="handler"/> for each report.
    /// </summary>
    public SimpleProgress(Action<T> handler)
    {
        _Handler = handler ?? throw new ArgumentNullException(nameof(handler));
    }

    /// <inheritdoc />
    public void Report(T value) => _Handler(value);
}
