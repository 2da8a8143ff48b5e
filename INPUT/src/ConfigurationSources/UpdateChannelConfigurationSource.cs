/*
 * Configuration source whose provider, on Load, fills its data from two optional text files in the
 * application base directory and from the executing assembly's informational version. A missing
 * file adds no key. The second hyphen-separated version segment becomes the production update
 * channel.
 */
using Microsoft.Extensions.Configuration;
using System.IO;
using System.Reflection;

namespace INPUT.ConfigurationSources
{
    internal class UpdateChannelConfigurationSource : IConfigurationSource
    {
        public IConfigurationProvider Build(IConfigurationBuilder builder)
        {
            return new UpdateChannelConfigurationProvider();
        }

        private class UpdateChannelConfigurationProvider : ConfigurationProvider
        {
            public override void Load()
            {
                // The local functions below write into this dictionary. Data is then replaced
                // whole, so a reload drops keys whose files have disappeared.
                var data = new Dictionary<string, string>();

                LoadFile("ProductVersion.txt", "UpdateChannel");
                LoadFile("ProductVersionOffline.txt", "UpdateChannelOffline");
                LoadProductionVersionInfo();

                Data = data;

                void LoadProductionVersionInfo()
                {
                    string? channel = default;

                    var attribute = Assembly.GetExecutingAssembly().GetCustomAttribute<AssemblyInformationalVersionAttribute>();
                    if (attribute is not null)
                    {
                        // For "1.2.3-beta-5" the segments are "1.2.3", "beta" and "5", giving
                        // channel "beta". A version without a hyphen sets no key.
                        var segments = attribute.InformationalVersion?.Split('-');
                        if (segments is not null && segments.Length >= 2)
                        {
                            channel = segments[1];
                        }
                    }

                    if (channel is not null)
                    {
                        data["ProdutionVersion:UpdateChannel"] = channel;
                    }
                }

                void LoadFile(string fileName, string key)
                {
                    var path = Path.Combine(AppContext.BaseDirectory, fileName);
                    if (File.Exists(path))
                    {
                        // For example, ProductVersion.txt is stored under Updates:UpdateChannel.
                        // The text is stored untrimmed, trailing newline included.
                        data[$"Updates:{key}"] = File.ReadAllText(path);
                    }
                }
            }
        }
    }
}
