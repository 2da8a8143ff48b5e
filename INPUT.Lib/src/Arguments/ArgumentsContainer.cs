/*
 * Collects one command's options and modifiers and turns them into a single argument string
 * through the injected IArgumentBuilder. The string is built the first time BuiltArgument is read.
 * It stays cached until Add, AddModifier or Remove calls Invalidate. Options is an exposed list,
 * so code that edits it directly must call Invalidate itself.
 */
using INPUT.Lib.Arguments.Builders;
using INPUT.Lib.Arguments.Interfaces;
using INPUT.Lib.Extensions;

namespace INPUT.Lib.Arguments;

public class ArgumentsContainer
{
	private string? _BuiltArgument;
	private readonly IArgumentBuilder _ArgumentBuilder;

	public IList<IOption> Options { get; }
	private IList<IArgumentsModifier> Modifiers { get; }

	public string BuiltArgument
	{
		get => _BuiltArgument ??= _ArgumentBuilder.GetArgument( Options, Modifiers.ToArray() );
	}

	public ArgumentsContainer( IEnumerable<IOption> options, IEnumerable<IArgumentsModifier>? modifiers, IArgumentBuilder argumentBuilder )
	{
		ArgumentNullException.ThrowIfNull(options);
		// Copies the inputs into new lists; a null modifiers sequence becomes an empty list.
		Options = [.. options];
		this.Modifiers = [.. modifiers ?? Array.Empty<IArgumentsModifier>()];
		_ArgumentBuilder = argumentBuilder ?? throw new ArgumentNullException( nameof(argumentBuilder) );
	}

	public static implicit operator string(ArgumentsContainer argument)
	{
		return argument.BuiltArgument;
	}

	public void Add( IOption option )
	{
		Options.Add( option );
		Invalidate();
	}

	public void Invalidate()
	{
		_BuiltArgument = null;
	}

	public IEnumerable<T> GetOptions<T>()
		where T : IOption
	{
		// Reading BuiltArgument runs the builder when nothing is cached, before the options are
		// filtered.
		_ = BuiltArgument;
		return Options.OfType<T>();
	}

	public void AddModifier( IArgumentsModifier modifier )
	{
		Modifiers.Add( modifier );
		Invalidate();
	}

	public void Remove<T>( Func<T, bool>? predicate = null )
		where T : IOption
	{
		// A null predicate matches every option of type T, so Remove<T>() drops them all.
		predicate ??= _ => true;
		Options.RemoveWhere(x => x is T y && predicate(y));
		Invalidate();
	}
}
