/*
 * Builds an overlay filter that draws a subtitle input onto video. The inputs the overlay spec
 * accepts come first, then the first subtitle input, and all input and output labels are rendered
 * as one filter chain with a single video output.
 */
using Norderio.Ffmpeg.Filters;

using INPUT.Lib.Models;

using System.Collections.Generic;
using System.Linq;

namespace INPUT.Lib.Arguments.ComplexFilterArguments
{
    internal class AddSubtitleOverlayFilterArgument : ComplexFilterArgument<OverlayFilter>
    {
        public AddSubtitleOverlayFilterArgument() : base(new OverlayFilter())
        {
            
        }

        public override IEnumerable<IFilterComplexInput> GetInputStreams(IEnumerable<IFilterComplexInput> inputs)
        {
            var inputList = new List<IFilterComplexInput>();
            inputList.AddRange(base.GetInputStreams(inputs));
            // First throws InvalidOperationException when no input has exactly the Subtitle stream
            // type.
            inputList.Add(inputs.First(x => x.StreamTypes == StreamTypes.Subtitle));
            return inputList;
        }

        public override IEnumerable<StreamTypes> GetOutputStreamTypes()
        {
            return new[] { StreamTypes.Video };
        }
        /// <summary>
        /// Replaces the generic base pairing, which requires equal counts of input and output
        /// labels, with one group holding every label.
        /// </summary>
        protected override IEnumerable<GroupedLabels> GroupInputsWithOutputs()
        {
            yield return new(Inputs, Outputs);

        }
    }
}
