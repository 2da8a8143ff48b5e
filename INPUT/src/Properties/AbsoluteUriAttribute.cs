using System.ComponentModel.DataAnnotations;

namespace INPUT.Properties;

/// <summary>
///   Validates a Uri is not <see langword="null"/>, is absolute and ends with a slash.
/// </summary>
public class AbsoluteUriAttribute : ValidationAttribute
{
  /// <inheritdoc/>
  public override string FormatErrorMessage(string name)
  {
    return $"{name} field must be an absolute Uri.";
  }

  /// <inheritdoc/>
  public override bool IsValid(object? value)
  {
    // Null or non-Uri values fail.
    if (value is Uri { } uri)
    {
      return uri.IsAbsoluteUri && uri.AbsoluteUri.EndsWith('/');
    }

    return false;
  }
}
