/*
 * Internal result of an update check: the available and minimum versions, the required and
 * available flags, and the update size in bytes.
 */
using System;

namespace INPUT.Interfaces;

internal interface IUpdateCheckInfo
{
    Version AvailableVersion { get; }
    bool IsUpdateRequired { get; }
    Version MinimumRequiredVersion { get; }

    bool UpdateAvailable { get; }

    long UpdateSizeBytes { get; }
}
