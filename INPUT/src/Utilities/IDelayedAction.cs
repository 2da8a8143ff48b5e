using System;

namespace INPUT.Utilities;

/// <summary>
/// Represents an action that can be invoked after a specific delay.
/// </summary>
public interface IDelayedAction : IDisposable
{
    /// <summary>
    /// Invokes the action after a specific delay.
    /// </summary>
    void Invoke();
}
