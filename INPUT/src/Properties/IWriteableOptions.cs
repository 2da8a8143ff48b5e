using Microsoft.Extensions.Options;

namespace INPUT.Properties;

/// <summary>
/// An <see cref="IOptionsMonitor{TOptions}"/> that is also writeable.
/// This can be updated during the app's execution.
/// </summary>
public interface IWriteableOptions<TOptions> : IOptionsMonitor<TOptions> where TOptions : class
{
    /// <summary>
    /// Applies the given changes to the current options while the app runs.
    /// </summary>
    void Update(Action<TOptions> applyChanges);
}
