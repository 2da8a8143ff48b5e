/*
 * WithModifiers adds modifiers one by one and returns the same container so calls can be chained.
 * UseArchivedModifiers swaps each VideoSyncArgument for its archived form, both in the container's
 * own list and in the modifier lists of options that carry them.
 */
using INPUT.Lib.Arguments.Builders;
using INPUT.Lib.Arguments.Interfaces;
using INPUT.Lib.Models;

namespace INPUT.Lib.Arguments;

public static class ArgumentsContainerExtensions
{
	public static ArgumentsContainer WithModifiers( this ArgumentsContainer container, IEnumerable<IArgumentsModifier> modifiers )
	{
		ArgumentNullException.ThrowIfNull(container);
		ArgumentNullException.ThrowIfNull(modifiers);
		foreach (IArgumentsModifier modifier in modifiers)
			container.AddModifier( modifier );

		return container;
	}

	public static void UseArchivedModifiers( this ArgumentsContainer container )
	{
		foreach (IList<IOption> options in container.GetOptions<IOption>().OfType<IHaveModifiers>().Select(ihm => ihm.ModifierArguments).Concat(new[] { container.Options }))
		{
			for (int i = 0; i < options.Count; i++)
				if (options[i] is VideoSyncArgument vs) 
					options[i] = vs.AsArchived();
		}
		// Items were replaced through list indexers, which bypass Add, so the cached string has to
		// be dropped here.
		container.Invalidate();
	}
}
