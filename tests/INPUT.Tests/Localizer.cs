using INPUT.Properties;

namespace INPUT.Tests;

/// <summary>The app's localizer for the tests: a key reads as its own name, unless the test gives it a text.</summary>
internal sealed class Localizer(Func<LocalizationKey, string?>? text = null) : ILocalizer
{
    public string GetString(LocalizationKey key) => text?.Invoke(key) ?? key.ToString();
    public string GetString(INPUT.Lib.Properties.LocalizationKey key) => key.ToString();
}
