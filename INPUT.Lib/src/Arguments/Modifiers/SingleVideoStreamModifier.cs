/*
 * Keeps the first mapped video label and drops every other map-label option, whatever its stream
 * type, also removing its label from the first complex filter when one exists.
 */
using INPUT.Lib.Arguments.Builders;
using INPUT.Lib.Arguments.ComplexFilterArguments;
using INPUT.Lib.Arguments.Interfaces;
using INPUT.Lib.Models;

using System.Collections.Generic;
using System.Linq;

namespace INPUT.Lib.Arguments.Modifiers
{
    public class SingleVideoStreamModifier : IArgumentsModifier
    {
        public void ModifyArguments(List<IOption> options)
        {
            // There should be only one video stream so we'll remove the rest
            var complexFilter = options.OfType<FilterComplexArgument>().FirstOrDefault();
            var firstVideoStream = options.OfType<MapLabelArgument>().FirstOrDefault(x => x.Label.StreamTypes == StreamTypes.Video);
            // ToList copies the matches, so options can be removed during the loop. When no video
            // label exists, every map label is removed.
            foreach (var item in options.OfType<MapLabelArgument>().Where(x => x != firstVideoStream).ToList())
            {
                complexFilter?.RemoveLabel(item.Label);
                options.Remove(item);
            }
        }
    }
}
