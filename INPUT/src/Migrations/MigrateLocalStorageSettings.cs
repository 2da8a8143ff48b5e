/*
 * Carries the working directory stored under the old LocalWorkingDirectory key into the local
 * storage options.
 */
using System.Xml.Linq;

using INPUT.Lib.FileList;
using INPUT.Properties;

namespace INPUT.Migrations;

internal record MigrateLocalStorageSettings(IWriteableOptions<LocalStorage> Options) :
    MigrateUserSettingsBase<LocalStorage>(Options)
{
    protected override void Migrate(XDocument document, LocalStorage options)
    {
        // Left unchanged when the old document holds no such entry.
        if (document.TryGetValue("LocalWorkingDirectory", out string? workingDirectory))
        {
            options.WorkingDirectory = workingDirectory;
        }
    }
}
