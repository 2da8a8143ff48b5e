using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging.Abstractions;
using Microsoft.Extensions.Options;

namespace INPUT.Properties;

/// <summary>
///   Wraps string resources.
/// </summary>
public class StringLocalizer : ILocalizer
{
  private static IStringLocalizerFactory Factory
  {
    // Created lazily once and shared by every instance built with the parameterless constructor.
    get => field ??= new ResourceManagerStringLocalizerFactory(Options.Create(new LocalizationOptions()), NullLoggerFactory.Instance);
  }

  private IStringLocalizer Strings { get; }

  private IStringLocalizer LibStrings { get; }

  private StringLocalizer(IStringLocalizer strings, IStringLocalizer libStrings)
  {
    Strings = strings;
    LibStrings = libStrings;
  }

  /// <summary>
  ///   Initializes a new instance of the <see cref="StringLocalizer"/> class.
  /// </summary>
  public StringLocalizer(IStringLocalizer<Resources> strings, IStringLocalizer<INPUT.Lib.Properties.LibResources> libStrings)
    : this((IStringLocalizer)strings, (IStringLocalizer)libStrings) { }

  /// <summary>
  ///   Initializes a new instance of the <see cref="StringLocalizer"/> class.
  /// </summary>
  public StringLocalizer()
    : this(Factory.Create(typeof(Resources)), Factory.Create(typeof(INPUT.Lib.Properties.LibResources))) { }

  /// <summary>
  /// FieldValue is rejected for both key sets, so it must never be passed to either GetString.
  /// </summary>
  string? Lib.Properties.ILocalizer.GetString(INPUT.Lib.Properties.LocalizationKey key)
  {
    // The key's enum name is the resource name, so renaming a key needs a matching resource
    // rename.
    return key switch
    {
      not INPUT.Lib.Properties.LocalizationKey.FieldValue => LibStrings[key.ToString()],

      _ => throw new InvalidOperationException()
    };
  }

  /// <summary>
  ///   Gets the resource value for the <see cref="LocalizationKey"/> <paramref name="key"/>.
  /// </summary>
  /// <param name="key">The key to search for.</param>
  /// <returns>The resource value.</returns>
  public string? GetString(LocalizationKey key)
  {
    // A missing resource still returns a LocalizedString whose value is the key name, so callers
    // do not get null for unknown keys.
    return key switch
    {
      not LocalizationKey.FieldValue => Strings[key.ToString()],

      _ => throw new InvalidOperationException()
    };
  }
}
