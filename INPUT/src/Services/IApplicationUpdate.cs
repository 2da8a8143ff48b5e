/*
 * Pair of versions, the current one and a new one, describing an update.
 */
using System;

namespace INPUT.Services
{
    public interface IApplicationUpdate
    {
        Version CurrentVersion { get; }
        Version NewVersion { get; }
    }
}
