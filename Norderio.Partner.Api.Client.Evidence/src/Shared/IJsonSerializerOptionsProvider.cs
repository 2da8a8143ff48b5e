/*
 * Declares the one member through which callers obtain the JsonSerializerOptions for
 * serialization.
 */
using System.Collections.Concurrent;
using System.ComponentModel.Design;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Norderio.Partner.Api.Client.Shared;

/// <summary>
/// Provides the <see cref="JsonSerializerOptions"/>
/// </summary>
public interface IJsonSerializerOptionsProvider
{
    /// <summary>
    /// Read-only for callers; implementers supply the instance.
    /// </summary>
    JsonSerializerOptions Options
    {
        get;
    }
}
