/*
 * An Entity Framework Core context over the frame_catalogs table of a SQLite file, opened with the
 * base class settings.
 */
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;

namespace INPUT.Lib.CalreroParser.Parsers.FL4.Models;

public class CatalogContext(FileInfo file) : Fl4ContextBase(file)
{
	public DbSet<Catalog> Catalogs => Set<Catalog>();

	[Table("frame_catalogs")]
	public class Catalog
	{
		public int Id { get; init; }
		public Guid Uuid { get; init; }

		[Column("database_version")]
		public short DatabaseVersion { get; init; }
	}
}
