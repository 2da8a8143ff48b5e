/*
 * Base for migrations, at version 5, that read the previous XML settings file and let a subclass
 * copy its values into one writeable options object.
 */
using System.IO;
using System.Xml.Linq;

using INPUT.Properties;
using INPUT.Services;

namespace INPUT.Migrations;

internal abstract record MigrateUserSettingsBase<TOptions>(IWriteableOptions<TOptions> Options) : IMigration<object>
    where TOptions : class
{
    public int Version { get; } = 5;

    protected abstract void Migrate(XDocument document, TOptions options);

    public async Task Run(object item)
    {
        // Without a previous file nothing runs; the item argument is never used.
        if (Settings.PreviousSettingsFile is { } file &&
            file.Exists)
        {
            using Stream input = file.OpenRead();

            var document = await XDocument.LoadAsync(input, LoadOptions.None, default).ConfigureAwait(false);

            Options.Update(x => Migrate(document, x));
        }
    }
}
