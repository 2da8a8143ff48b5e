/*
 * Implements the options provider; ClientUtils.JsonSerializerOptions creates one of these as its
 * default value.
 */
using System.Collections.Concurrent;
using System.ComponentModel.Design;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Norderio.Partner.Api.Client.Shared;

/// <summary>
/// Provides the <see cref="JsonSerializerOptions"/>
/// </summary>
public class JsonSerializerOptionsProvider : IJsonSerializerOptionsProvider
{
    /// <summary>
    /// Get-only, so callers can read Options but cannot replace it.
    /// </summary>
    public JsonSerializerOptions Options
    {
        get;
    }
}
