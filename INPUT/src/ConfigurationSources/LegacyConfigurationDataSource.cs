/*
 * Reads two API keys from legacy XML settings files into configuration, storing each under a
 * different configuration key. FindBest walks the candidate files in order: first the per-user
 * config file, then the previous settings file if there is one. It takes the value from the first
 * file that exists and contains the setting. If no file has it, the key is left out of Data.
 */
using System.Configuration;
using System.IO;
using System.Xml.Linq;
using System.Xml.XPath;
using INPUT.Properties;
using Microsoft.Extensions.Configuration;

namespace INPUT.ConfigurationSources;

internal class LegacyConfigurationDataSource : IConfigurationSource
{
    public IConfigurationProvider Build(IConfigurationBuilder builder)
    {
        return new LegacyConfigDataProvider();
    }

    private class LegacyConfigDataProvider : ConfigurationProvider
    {
        public override void Load()
        {
            FindBest(nameof(Settings.ArcGIS), nameof(AppSettings.ArcGISAPIKey));
            FindBest(nameof(Settings.Location), nameof(AppSettings.LocationAPIKey));
        }

        private void FindBest(string setting, string dataKey)
        {
            foreach (var candadate in SettingsFiles)
            {
                // For example, the ArcGIS setting selects setting[@name='ArcGIS']/value inside the
                // applicationSettings section.
                string settingPath = $"./applicationSettings/INPUT.Properties.Settings/setting[@name='{setting}']/value";
                // The property pattern also rejects a null candidate, and missing files are
                // skipped before any load.
                if (candadate is {Exists: true} && XDocument.Load(candadate.FullName).XPathSelectElement(settingPath) is { } setting_node)
                {
                    Data[dataKey] = setting_node.Value;
                    // Stopping at the first match makes earlier candidates win over later ones.
                    break;
                }
            }
        }

        private static IEnumerable<FileInfo> SettingsFiles
        {
#pragma warning disable SYSLIB0051
            get
            {
                // Because the getter yields lazily, the previous settings file is only produced
                // when the first file lacks the setting.
                yield return new FileInfo(System.Configuration.ConfigurationManager
                    .OpenExeConfiguration(ConfigurationUserLevel.PerUserRoamingAndLocal).FilePath);

                if (Settings.PreviousSettingsFile is { } prev)
                    yield return prev;
            }
#pragma warning restore SYSLIB0051
        }
    }
}
