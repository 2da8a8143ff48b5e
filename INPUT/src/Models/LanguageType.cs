/*
 * Pairs a language name with its code; the default code comes from resources.
 */
using CommunityToolkit.Mvvm.ComponentModel;

using INPUT.Properties;

namespace INPUT.Models;

[ObservableObject]
public partial record LanguageType(string Name, string LanguageCode)
{
    public static string DefaultLanguageCode => Resources.en_AU;
}
