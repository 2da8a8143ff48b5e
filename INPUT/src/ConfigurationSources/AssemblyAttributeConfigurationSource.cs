/*
 * Turns assembly-level ConfigurationAttribute entries into configuration key/value pairs. The
 * extension methods pick an assembly and register a source for it. The source's Build creates a
 * provider, and the provider's Load copies each attribute's Key and Value into Data.
 */
using System.Reflection;
using Microsoft.Extensions.Configuration;

namespace INPUT.ConfigurationSources;

internal class AssemblyAttributeConfigurationSource(Assembly assembly) : IConfigurationSource
{
    private Assembly Assembly { get; } = assembly;

    public IConfigurationProvider Build(IConfigurationBuilder builder)
    {
        return new AssemblyConfigDataProvider(Assembly);
    }
}

internal class AssemblyConfigDataProvider(Assembly assembly) : ConfigurationProvider
{
    private Assembly Assembly { get; } = assembly;

    public override void Load()
    {
        foreach (var attr in Assembly.GetCustomAttributes().OfType<ConfigurationAttribute>())
        {
            // The indexer assignment means a repeated key overwrites the earlier value instead of
            // throwing. A null Key would throw.
            Data[attr.Key] = attr.Value;
        }
    }
}

public static class AssemblyAttributeConfigurationSourceMixins
{
    public static IConfigurationBuilder AddAssemblyAttributes(this IConfigurationBuilder builder)
    {
        // GetEntryAssembly can return null, so the executing assembly is the fallback.
        var assem = Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly();
        return builder.AddAssemblyAttributes(assem);
    }

    public static IConfigurationBuilder AddAssemblyAttributes(this IConfigurationBuilder builder,
        Assembly assembly)
    {
        return builder.Add(new AssemblyAttributeConfigurationSource(assembly));
    }
}

/// <summary>
/// AllowMultiple lets one assembly carry any number of key/value pairs.
/// </summary>
[AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
public class ConfigurationAttribute : System.Attribute
{
    public ConfigurationAttribute(string key, string value)
    {
        Key = key;
        Value = value;
    }

    /// <summary>
    /// Lets the attribute be written with named properties instead of constructor arguments.
    /// </summary>
    public ConfigurationAttribute()
    {
    }

    public string Key { get; set; }
    public string Value { get; set; }
}
