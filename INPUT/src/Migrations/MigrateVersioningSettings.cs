/*
 * Copies the migration counter and the deployed-templates value from a legacy XML settings
 * document into Versioning, each only when its key is read.
 */
using System.Xml.Linq;
using INPUT.Properties;

namespace INPUT.Migrations;

internal record MigrateVersioningSettings : MigrateUserSettingsBase<Versioning>
{
    public MigrateVersioningSettings(IWriteableOptions<Versioning> Options) : base(Options)
    {
    }

    protected override void Migrate(XDocument document, Versioning options)
    {
        if(document.TryGetValue("Migrations",       out int migrations     ))options.Migrations = migrations;
        // The legacy key UpdatedTemplates supplies DeployedTemplates.
        if(document.TryGetValue("UpdatedTemplates", out string? dbBackupLocation))options.DeployedTemplates = dbBackupLocation;
    }
}
