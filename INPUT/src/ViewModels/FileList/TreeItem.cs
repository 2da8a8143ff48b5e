/*
 * Holds a value in a mutable tree whose parent links and child lists are kept in step by the
 * Parent setter. WithFilter walks the tree, records in a dictionary which nodes to keep and
 * whether their subtrees come along, then builds a detached copy from those marks. Equality and
 * hashing follow value, selection and children, not the parent.
 */
using System.Collections;
using System.Runtime.CompilerServices;
using System.Text;

namespace INPUT.ViewModels.FileList;

public sealed record TreeItem<T> : IEquatable<TreeItem<T>>
{
	private TreeItem<T>? _Parent;
	private List<TreeItem<T>>? _Children;

	public required T Value { get; init; }

	[System.Diagnostics.CodeAnalysis.SetsRequiredMembers]
	public TreeItem(T value)
	{
		Value = value;
	}

	private TreeItem(TreeItem<T> other)
	{
		Value = other.Value;
		IsSelected = other.IsSelected;
	}

	public TreeItem<T> Parent
	{
		get => _Parent;
		// Reparenting first removes this node from the old parent's list, so a node sits in at
		// most one child list.
		set
		{
			if (_Parent is { } p) p._Children?.Remove( this );
			_Parent = value;
			if (value != null)
			{
				(value._Children ??= [ ]).Add( this );
			}
		}
	}

	public IReadOnlyList<TreeItem<T>> Children => _Children ?? [ ];

	public bool IsSelected { get; set; }

	public IEnumerable<TreeItem<T>> GetDecedents(bool includeSelf)
	{
		if (includeSelf) yield return this;
		foreach (var child in Children)
		{
			foreach (var node in child.GetDecedents( true )) yield return node;
		}
	}

	public IEnumerable<TreeItem<T>> GetParents()
	{
		var current = this;
		while (current is not null)
		{
			yield return current;
			current = current.Parent;
		}
	}

	[Flags]
	private enum Keep
	{
		None = 0,
		Self = 1,
		Children = 2,
		SelfAndChildren = Self | Children,
	}

	private struct Filter
	{
		public Dictionary<TreeItem<T>, Keep> keepers;
	}

	/// <summary>
	/// Flags accumulate, so a node marked Self as an ancestor and later matched ends up as
	/// SelfAndChildren.
	/// </summary>
	private static void Mark( TreeItem<T>              item, Keep keep, ref Filter filter ) =>
		filter.keepers[item] = filter.keepers.TryGetValue( item, out var k ) ? k | keep : keep;

	/// <summary>
	/// An unmarked node inherits its parent's mark only if that mark has Children, and storing it
	/// lets deeper descendants inherit in turn. E.g. if the filter matches B in A→B→C plus A→D, C
	/// inherits SelfAndChildren and is kept, while D sees only A's Self and is dropped.
	/// </summary>
	private static TreeItem<T>? Restore( TreeItem<T> current, ref Filter filter )
	{
		var result = filter.keepers.TryGetValue( current, out var copiedDirection );
		if (( !result || copiedDirection == Keep.None ) && current.Parent is { } parent &&
		    filter.keepers.TryGetValue( parent, out var parentDirection ))
		{
			if (!parentDirection.HasFlag( Keep.Children )) return null;

			copiedDirection = parentDirection;
			filter.keepers.Add( current, parentDirection );
		}

		if (copiedDirection.HasFlag( Keep.Self ) is false) return null;

		// The private copy constructor copies only Value and IsSelected, so the copy starts with
		// no parent or children, and the kept children are then attached to it.
		var copy = current with
		{
			Parent = null,
		};

		foreach (var child in current.Children)
		{
			Restore( child, ref filter )?.Parent = copy;
		}

		return copy;
	}

	/// <summary>
	/// Returns null when nothing matches, since the root then has no Self mark.
	/// </summary>
	public TreeItem<T>? WithFilter( Func<TreeItem<T>, bool> filter )
	{
		var f = new Filter
		{
			keepers   = [ ],
		};
		foreach (var i in GetDecedents( true ))
		{
			if (!filter( i )) continue;

			Mark( i,            Keep.SelfAndChildren, ref f );
			foreach (var p in i.GetParents()) Mark( p, Keep.Self, ref f );
		}

		return Restore( this, ref f );
	}

	/// <summary>
	/// Parent is left out, so a subtree compares by content wherever it hangs.
	/// </summary>
	public bool Equals( TreeItem<T>? other )
	{
		if (other is null) return false;
		if (IsSelected != other.IsSelected) return false;
		if (!EqualityComparer<T>.Default.Equals( Value, other.Value )) return false;
		return Children.SequenceEqual( other.Children );
	}

	public override int GetHashCode() =>
		HashCode.Combine( IsSelected, Value, Children.Aggregate( 397, ( c, i ) => HashCode.Combine( c, i.GetHashCode() ) ) );

	private bool PrintMembers( StringBuilder builder )
	{
		// Printing Parent recurses up the ancestor chain, and this check throws instead of
		// overflowing the stack on very deep chains.
		RuntimeHelpers.EnsureSufficientExecutionStack();
		builder.Append( "Value = " );
		builder.Append( Value );
		builder.Append( " , Parent = " );
		builder.Append( Parent );
		builder.Append( " , Children = " );
		builder.Append( Children );
		builder.Append( " , IsSelected = " );
		builder.Append( IsSelected );
		return true;
	}

	public void Deconstruct( out T Value )
	{
		Value = this.Value;
	}
}
