/*
 * Transfers terms-acceptance state, the accepted release version and the telemetry opt-in from a
 * legacy XML settings document into the terms service's Options, assigning each only when its key
 * is read.
 */
using System.Xml.Linq;
using INPUT.Properties;
using static INPUT.Services.TermsAndConditionsService;

namespace INPUT.Migrations;

internal record MigrateTermsSettings : MigrateUserSettingsBase<Options>
{
    public MigrateTermsSettings(IWriteableOptions<Options> Options) : base(Options)
    {
    }

    protected override void Migrate(XDocument document, Options options)
    {
        // TermsAccepted is read as an int and stored as AcceptedTerms.
        if(document.TryGetValue("TermsAccepted",        out int accepted        ))options.AcceptedTerms = accepted;
        if(document.TryGetValue("AppversionAccepted",   out string? releaseVersion))options.ReleaseVersion = releaseVersion;
        if(document.TryGetValue("EnableTelemetry",      out bool telemetryEnabled ))options.TelemetryEnabled = telemetryEnabled;
    }
}
