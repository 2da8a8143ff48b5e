using System.Text;
using System.Xml.Linq;
using INPUT.Authentication;
using INPUT.Properties;

namespace INPUT.Migrations;

/// <summary>
/// Copies the old "LicenseKey" setting into the new Name option; settings without that key are left
/// as they are.
/// </summary>
internal record MigrateLicensingOptions(IWriteableOptions<LicensingOptions> Options) : MigrateUserSettingsBase<LicensingOptions>(Options)
{

    protected override void Migrate(XDocument document, LicensingOptions options)
    {
        // LicensingApi key was changed from "LicenseKey" to "Name"
        //  the old plaintext version of the key can be used as the name
        if (document.TryGetValue("LicenseKey", out string? oldName))
        {
            options.Name = oldName;
        }
    }

    /// <summary>
    /// Adds no members of its own, so the printed record text is exactly what the base record
    /// prints.
    /// </summary>
    protected override bool PrintMembers(StringBuilder builder)
    {
        return base.PrintMembers(builder);
    }
}
