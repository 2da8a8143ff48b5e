using INPUT.Lib.Extensions;

namespace INPUT.Services;

/// <summary>
/// Manages the execution of ordered migrations.
/// </summary>
public class MigrationManager<T>
{
    /// <summary>
    /// Collection of available migrations.
    /// </summary>
    protected IList<IMigration<T>> Migrations { get; } = new List<IMigration<T>>();

    /// <summary>
    /// Initializes a new instance with the given collection of migrations.
    /// </summary>
    /// <param name="migrations">Migrations to register.</param>
    public MigrationManager(IEnumerable<IMigration<T>> migrations)
    {
        // AddRange extension; the source is enumerated once here.
        Migrations.AddRange(migrations);
    }
    
    /// <summary>
    /// Executes migrations to update an item from one version to another.
    /// </summary>
    /// <param name="item">Item to migrate.</param>
    /// <param name="fromVersion">Starting migration version.</param>
    /// <param name="toVersion">Target migration version.</param>
    /// <returns>Task representing the async operation.</returns>
    public async Task Migrate(T item, int fromVersion, int toVersion)
    {
        // Get migrations in order and filter by version range
        var applicableMigrations = Migrations
            .Where(x => x.Version > fromVersion && x.Version <= toVersion)
            .OrderBy(x => x.Version);
        
        // The range excludes fromVersion and includes toVersion, so from 2 to 5 runs versions 3, 4
        // and 5. Ordering is deferred until this loop enumerates, and each step finishes before
        // the next starts.
        foreach (var migration in applicableMigrations)
        {
            // A step that throws stops the loop, leaving the item partly migrated with later steps
            // not run.
            await migration.Run(item).ConfigureAwait(false);
        }
    }
}
