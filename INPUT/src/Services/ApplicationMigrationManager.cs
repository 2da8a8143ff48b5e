/*
 * Runs every registered migration against a placeholder object, starting from the version saved in
 * the versioning settings, then saves the highest migration version back to those settings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using INPUT.Properties;

namespace INPUT.Services;

public class ApplicationMigrationManager : MigrationManager<object>
{
    public ApplicationMigrationManager(IEnumerable<IMigration<object>> migrations) : base(migrations)
    {
    }

    private int CurrentVersion => Migrations.Max(x => x.Version);

    public async Task Migrate(IWriteableOptions<Versioning> settings)
    {
        await Migrate(new object(), settings.CurrentValue.Migrations, CurrentVersion).ConfigureAwait(false);
        // This runs only after Migrate completes, so if Migrate throws, the saved version stays
        // unchanged.
        settings.Update(SetFunc);
    }
    private void SetFunc(Versioning x) => x.Migrations = CurrentVersion;
}
