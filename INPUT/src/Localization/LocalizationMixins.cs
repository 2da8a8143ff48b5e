/*
 * IsValid checks for application and library localization keys: a key is valid only when it is
 * present and not the default value, and the nullable forms mark the key non-null when the check
 * is true.
 */
using System.Diagnostics.CodeAnalysis;
using INPUT.Properties;

namespace INPUT.Localization;

public static class LocalizationMixins
{
    extension(LocalizationKey key)
    {
        public bool IsValid() => key != default;
    }

    extension([NotNullWhen(true)] LocalizationKey? key)
    {
        public bool IsValid() => key != null && key.Value.IsValid();
    }

    extension(Lib.Properties.LocalizationKey key)
    {
        public bool IsValid() => key != default;
    }

    extension([NotNullWhen(true)] Lib.Properties.LocalizationKey? key)
    {
        public bool IsValid() => key != null && key.Value.IsValid();
    }
}
