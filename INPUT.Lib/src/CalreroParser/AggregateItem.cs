/*
 * Describes one aggregated media item: a name from the base record, a media type, the file-system
 * entry it came from and a list of related paths. Record members are written out by hand so that
 * Type, Source and Files take part in printing, hashing, equality and with-copies, each layered on
 * the base record's version.
 */
using INPUT.Lib.NodeData;
using System.IO;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text;

namespace INPUT.Lib.CalreroParser;


public record AggregateItem : AggregatorItemBase {
	private readonly IReadOnlyList<RelatedPath> _files = [];

	/// <summary>
	/// Leaves Source unset and Type at its default unless an initializer supplies them; Files
	/// starts empty.
	/// </summary>
	public AggregateItem(string Name) : base(Name) {

	}

	protected override Type EqualityContract => typeof(AggregateItem);

	/// <summary>
	/// Takes Name from Source.Name, so a null Source fails before anything is stored.
	/// </summary>
	public AggregateItem(FileSystemInfo Source, AggregateMediaType Type) : this(Source.Name) {
		this.Source = Source;
		this.Type = Type;
	}

	private readonly AggregateMediaType _type;
	public AggregateMediaType Type {
		get => _type;
		init => _type = value;
	}

	private readonly FileSystemInfo _source;
	public FileSystemInfo Source {
		get => _source;
		init => _source = value;
	}

	public IReadOnlyList<RelatedPath> Files {
		get => _files;
		init => _files = value;
	}

	public override string ToString() {
		StringBuilder stringBuilder = new StringBuilder();

		stringBuilder.Append("AggregateItem");

		stringBuilder.Append(" { ");

		if (this.PrintMembers(stringBuilder)) {
			stringBuilder.Append(' ');
		}

		stringBuilder.Append('}');

		return stringBuilder.ToString();
	}

	protected override bool PrintMembers(StringBuilder builder) {
		if (base.PrintMembers(builder)) {
			builder.Append(", ");
		}

		builder.Append("Type = ");
		builder.Append(Type.ToString());
		builder.Append(", Source = ");
		builder.Append(Source);
		builder.Append(", Files = ");
		builder.Append(Files);

		return true;
	}

	public override int GetHashCode() {
		return (((((base.GetHashCode() * -1521134295) + EqualityComparer<AggregateMediaType>.Default.GetHashCode(_type))
				* -1521134295) + EqualityComparer<FileSystemInfo>.Default.GetHashCode(_source))
				* -1521134295) + EqualityComparer<IReadOnlyList<RelatedPath>>.Default.GetHashCode(_files);
	}

	/// <summary>
	/// Source and Files are compared with their default comparers, so two items holding separate
	/// but matching lists are equal only if that list type defines value equality.
	/// </summary>
	public virtual bool Equals(AggregateItem? other)
		=> ReferenceEquals(this, other)
		|| (base.Equals(other)
		&& EqualityComparer<AggregateMediaType>.Default.Equals(_type, other._type)
		&& EqualityComparer<FileSystemInfo>.Default.Equals(_source, other._source)
		&& EqualityComparer<IReadOnlyList<RelatedPath>>.Default.Equals(_files, other._files));

	/// <summary>
	/// Used by with-expressions; the copy shares the same Source and Files instances.
	/// </summary>
	protected AggregateItem(AggregateItem original) : base(original) {
		_type = original._type;
		_source = original._source;
		_files = original._files;
	}

	public void Deconstruct(out string Name) {
		Name = this.Name;
	}
}
