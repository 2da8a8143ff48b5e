/*
 * Creates a delayed action from the given action and delay.
 */
using System;

namespace INPUT.Utilities;

public interface IDelayedActionFactory
{
    IDelayedAction CreateDelayedAction(Action action, TimeSpan delay);
}
