/*
 * Copies example templates embedded in the assembly into the templates folder, once per assembly
 * version. DeployDefaultTemplates compares the version stored in the writeable Versioning settings
 * with the assembly's version. On a mismatch, it writes each embedded ".inpt" resource that
 * matches the example-templates pattern to a file. The file is named from a localized prefix and
 * label. It then stores the new version so later calls skip the copy. Exceptions are logged, not
 * thrown, and the version is then left unrecorded, so the next call tries again.
 */
using System.IO;
using INPUT.Lib.Services;
using INPUT.Lib.Utilities;
using INPUT.Properties;

using NLog;

using text = INPUT.Properties.Resources;

namespace INPUT.Services;
public class DeploymentManager : IDeploymentManager
{
    private readonly IWriteableOptions<Versioning> _Settings;
    private readonly ILocalizer _StringLocalizer;

    private static Logger Logger { get; } = LogManager.GetCurrentClassLogger();

    public DeploymentManager(IWriteableOptions<Versioning> settings, ILocalizer stringLocalizer)
    {
        _Settings = settings ?? throw new ArgumentNullException(nameof(settings));
        _StringLocalizer = stringLocalizer ?? throw new ArgumentNullException(nameof(stringLocalizer));
    }

    public async void DeployDefaultTemplates()
    {
        try
        {
            var assembly = System.Reflection.Assembly.Load(nameof(INPUT));
            var currentVersionString = AssemblyEx.GetAssemblyVersion(assembly);
            // Any difference from the stored version, ignoring case, redeploys every template and
            // overwrites files that have the same name.
            if (!string.Equals(_Settings.CurrentValue.DeployedTemplates, currentVersionString, StringComparison.OrdinalIgnoreCase))
            {
                var outputPath = PathManager.TemplatesPath;

                // CreateDirectory does nothing if the folder already exists, so calling it on
                // every deploy is harmless.
                Directory.CreateDirectory(outputPath);

                string prefix = _StringLocalizer.GetString(LocalizationKey.Template_ExampleTemplatePrefix_StringFormat_Text);
                foreach (var resource in assembly.GetManifestResourceNames())
                {
                    // The case-insensitive wildcard filter drops all other resources before the
                    // regex runs.
                    if (!System.IO.Enumeration.FileSystemName.MatchesSimpleExpression("*.inpt", resource, true))
                    {
                        continue;
                    }

                    // For "INPUT.ExampleTemplates.Resources.Basic.inpt", group 1 is "Basic". The
                    // greedy ".*" ties the label to the last ".Resources." in the name.
                    var match = System.Text.RegularExpressions.Regex.Match(resource, @"ExampleTemplates.*\.Resources\.(.*)\.inpt");
                    if (match.Success)
                    {
                        string label = match.Groups[1].Value;
                        // A label that names a LocalizationKey member other than None is replaced
                        // by its localized text. Any other label is used as it stands.
                        if (Enum.TryParse(label, out LocalizationKey localizationKey))
                        {
                            if (localizationKey != LocalizationKey.None)
                            {
                                label = _StringLocalizer.GetString(localizationKey);
                            }
                        }

                        // The file name is prefix + label + extension, so "Basic" becomes the
                        // prefix text followed by "Basic" and the extension.
                        string fileName = prefix + label + INPUT.Lib.Services.PathManager.Extension;

                        using (var stream = assembly.GetManifestResourceStream(resource))
                        using (var destination = File.Create(Path.Combine(outputPath, fileName)))
                        {
                            stream.CopyTo(destination);
                        }
                    }
                }

                // Runs only after every copy has finished without throwing.
                _Settings.Update(x => x.DeployedTemplates = currentVersionString);
            }
        }
        catch (Exception ex)
        {
            // Failures end here and are not rethrown, so callers cannot see them.
            Logger.Error(ex, ex.Message);
        }
    }
}
