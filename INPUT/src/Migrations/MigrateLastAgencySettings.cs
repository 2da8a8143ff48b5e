/*
 * Carries the previously used agency login (domain, suffix, id, display name, local login date)
 * from a legacy XML settings document into LastAgencyOptions, assigning only the fields that are
 * read and, for the id and date, that also parse.
 */
using System.Xml.Linq;
using INPUT.Authentication;
using INPUT.Properties;

namespace INPUT.Migrations;

internal record MigrateLastAgencySettings : MigrateUserSettingsBase<LastAgencyOptions>
{
    public MigrateLastAgencySettings(IWriteableOptions<LastAgencyOptions> Options) : base(Options)
    {
    }

    protected override void Migrate(XDocument document, LastAgencyOptions options)
    {
        if(document.TryGetValue("Domain",                   out string? domain  ))options.Domain = domain;
        if(document.TryGetValue("Suffix",                   out string? suffix  ))options.Suffix = suffix;
        // An id that is not a valid Guid is ignored and Options.Id keeps its current value.
        if(document.TryGetValue("Id"    ,                   out string? id      ))if(Guid.TryParse(id,out Guid guid))options.Id = guid;
        // The legacy DisplayName key maps to Name.
        if(document.TryGetValue("DisplayName",              out string? username))options.Name = username;
        // Parsed with the invariant culture, so the stored text must not depend on the user's
        // locale; unparsable text leaves LocalLoginDate unchanged.
        if(document.TryGetValue("LocalLoginDate",           out string? date    ))if(DateTime.TryParse(date, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out DateTime parsedDate))options.LocalLoginDate = parsedDate;
    }
}
