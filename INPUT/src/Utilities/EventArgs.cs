/*
 * Generic event argument that carries one read-only value, set at construction.
 */
using System;

namespace INPUT.Utilities;
public class EventArgs<T> : EventArgs
{
    public T Value { get; }
    public EventArgs(T value)
    {
        Value = value;
    }
}
