/*
 * Removes the map label arguments of one stream type from the options and drops the same labels
 * from the complex filter argument. The two concrete subclasses only fix that stream type, as
 * video or audio, for the abstract base.
 */
using INPUT.Lib.Arguments.Builders;
using INPUT.Lib.Arguments.ComplexFilterArguments;
using INPUT.Lib.Arguments.Interfaces;
using INPUT.Lib.Models;

using System.Collections.Generic;
using System.Linq;

namespace INPUT.Lib.Arguments.Modifiers
{
    internal class RemoveVideoOutputFromFilterGraphModifier : RemoveOutputFromFilterGraphModifier
    {
        public RemoveVideoOutputFromFilterGraphModifier() : base(StreamTypes.Video)
        {
        }
    }

    internal class RemoveAudioOutputFromFilterGraphModifier : RemoveOutputFromFilterGraphModifier
    {
        public RemoveAudioOutputFromFilterGraphModifier() : base(StreamTypes.Audio)
        {
        }
    }

    internal abstract class RemoveOutputFromFilterGraphModifier : IArgumentsModifier
    {
        private readonly StreamTypes _StreamTypes;

        protected RemoveOutputFromFilterGraphModifier(StreamTypes streamTypes)
        {
            _StreamTypes = streamTypes;
        }

        public void ModifyArguments(List<IOption> options)
        {
            // remove the out tag
            var complexArg = options.OfType<FilterComplexArgument>().FirstOrDefault();

            // Labels are matched by plain equality with the configured stream type. ToList is
            // needed because the loop removes items from options while iterating.
            foreach (var outputLabelArg in options.OfType<MapLabelArgument>().Where(x => x.Label.StreamTypes == _StreamTypes).ToList())
            {
                // With no complex filter argument, only the map label arguments are removed.
                complexArg?.RemoveLabel(outputLabelArg.Label);
                options.Remove(outputLabelArg);
            }
        }
    }
}
