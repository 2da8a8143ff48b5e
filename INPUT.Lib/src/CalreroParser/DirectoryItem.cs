/*
 * Represents a directory in the aggregated tree, holding its DirectoryInfo and the child items
 * under it. ToString, PrintMembers, GetHashCode and Equals are written out so that Directory and
 * Children join the base record's members.
 */
using INPUT.Lib.NodeData;
using System.IO;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text;

namespace INPUT.Lib.CalreroParser;


public partial record DirectoryItem : AggregatorItemBase {
	protected override Type EqualityContract => typeof(DirectoryItem);

	private readonly DirectoryInfo _directory;
	private readonly IReadOnlyList<AggregatorItemBase> _children = [];

	/// <summary>
	/// The display name falls back to the directory's own name when no name is given.
	/// </summary>
	public DirectoryItem(DirectoryInfo directory, string? name = null) : base(name ?? directory.Name) {
		Directory = directory;
	}

	/// <summary>
	/// Names the item after the file but stores the file's parent directory, and throws
	/// ArgumentException when the file reports no directory.
	/// </summary>
	public DirectoryItem(FileInfo file) : base(file.Name) {
		Directory = file.Directory ?? throw new ArgumentException("File must have a directory.", nameof(file));
	}

	public DirectoryInfo Directory {
		get => _directory;
		init => _directory = value;
	}

	public IReadOnlyList<AggregatorItemBase> Children {
		get => _children;
		init => _children = value;
	}

	public override string ToString() {
		StringBuilder stringBuilder = new StringBuilder();

		stringBuilder.Append("DirectoryItem");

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

		builder.Append("Directory = ");
		builder.Append(Directory);
		builder.Append(", Children = ");
		builder.Append(Children);

		return true;
	}

	/// <summary>
	/// Mixes the base hash, Directory and Children in the same order that Equals checks them.
	/// </summary>
	public override int GetHashCode() {
		return (((base.GetHashCode() * -1521134295) + EqualityComparer<DirectoryInfo>.Default.GetHashCode(_directory))
				* -1521134295)
				+ EqualityComparer<IReadOnlyList<AggregatorItemBase>>.Default.GetHashCode(_children);
	}

	/// <summary>
	/// Children is compared with its default comparer, so separate list instances with equal
	/// contents need not make two items equal.
	/// </summary>
	public virtual bool Equals(DirectoryItem? other)
		=> ReferenceEquals(this, other)
		|| (base.Equals(other)
		&& EqualityComparer<DirectoryInfo>.Default.Equals(_directory, other._directory)
		&& EqualityComparer<IReadOnlyList<AggregatorItemBase>>.Default.Equals(_children, other._children));

}
