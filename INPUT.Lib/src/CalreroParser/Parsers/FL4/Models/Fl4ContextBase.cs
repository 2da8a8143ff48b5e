/*
 * A DbContext base that opens the given file as a SQLite database, read-only by default, with
 * queries that skip change tracking.
 */
using Microsoft.EntityFrameworkCore;

namespace INPUT.Lib.CalreroParser.Parsers.FL4.Models;

public class Fl4ContextBase : DbContext
{
	static Fl4ContextBase()
	{
		// Runs once per process, before any context, to set up the native SQLite provider.
		SQLitePCL.Batteries.Init();
	}

	public Fl4ContextBase(FileInfo file, bool readOnly = true)
	{
		File = file;
		ReadOnly = readOnly;
		ChangeTracker.QueryTrackingBehavior = QueryTrackingBehavior.NoTracking;
	}

	public FileInfo File { get; }
	public bool ReadOnly { get; }

	protected override void OnConfiguring(DbContextOptionsBuilder options)
	{
		base.OnConfiguring(options);
		
		// ReadWriteCreate creates the file if it is missing, while ReadOnly fails instead. With
		// pooling off, no connection stays open after the context closes.
		options.UseSqlite(new Microsoft.Data.Sqlite.SqliteConnectionStringBuilder
		{
			DataSource = File.FullName,
			Mode = ReadOnly ? Microsoft.Data.Sqlite.SqliteOpenMode.ReadOnly : Microsoft.Data.Sqlite.SqliteOpenMode.ReadWriteCreate,
			Pooling = false,
		}.ConnectionString);
	}
}
