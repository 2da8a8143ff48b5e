namespace INPUT.Properties;

/// <summary>
///   Defines localization for an application.
/// </summary>
public interface ILocalizer : INPUT.Lib.Properties.ILocalizer
{
  /// <summary>
  ///   Gets the resource value for the <see cref="LocalizationKey"/> <paramref name="key"/>.
  /// </summary>
  /// <param name="key">The key to search for.</param>
  /// <returns>The resource value.</returns>
  string GetString(LocalizationKey key);

  /// <summary>
  ///   Gets the resource value for the <see cref="LocalizationKey"/> <paramref name="key"/>.
  /// </summary>
  /// <param name="key">The key to search for.</param>
  /// <returns>The resource value.</returns>
  string this[LocalizationKey key]
  {
    // The indexer forwards to GetString, so implementers only supply GetString.
    get => GetString(key);
  }

  /// <summary>
  ///   The name project metadata about a video file is listed under.
  /// </summary>
  string VideoFileInformation => GetString(LocalizationKey.VideoFileInformation);
}
