/*
 * Models one entry of an ffmpeg filter graph: input link labels, a filter string of the form
 * name=values, and output link labels. BaseComplexFilterArgument chooses inputs by stream-type
 * flags and renders each label group as one chain, joining the chains with semicolons.
 * ComplexFilterArgument<TFilter> takes its name, options and stream types from a filter spec and
 * pairs each input label with the output label at the same index. A separate obsolete argument
 * passes the filter argument list to a caller-supplied action so it can be changed in place.
 */
using Norderio.Ffmpeg.Filters;

using INPUT.Lib.Models;

using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace INPUT.Lib.Arguments.ComplexFilterArguments
{
    public abstract class BaseComplexFilterArgument : IComplexFilterArgument
    {
        public IList<IFfmpegFilterComplexLinkLabel> Inputs { get; } = [];
        public IList<IFfmpegFilterComplexLinkLabel> Outputs { get; } = [];

        protected abstract StreamTypes AcceptedInputs { get; }
        protected abstract string FilterName { get; }
        protected abstract IEnumerable<string> GetValues();
        public LabelLinkingStrategy InputLinkStrategy { get; set; }
        public virtual IEnumerable<IFilterComplexInput> GetInputStreams(IEnumerable<IFilterComplexInput> inputs)
        {
            // An input is kept when every flag of its StreamTypes is also set in AcceptedInputs.
            return inputs.Where(x => AcceptedInputs.HasFlag(x.StreamTypes));
        }

        string IComplexFilterArgument.FilterName => FilterName;

        /// <summary>
        /// Values are joined with ':' after '=', for example "concat=n=2:v=1:a=1". With no values
        /// the trailing '=' is trimmed, leaving just the filter name.
        /// </summary>
        protected virtual string GetFilterString() =>
            (FilterName + "=" + string.Join(":", GetValues())).TrimEnd('=');
        public virtual IEnumerable<StreamTypes> GetOutputStreamTypes()
        {
            // By default each input label yields one video output.
            return Enumerable.Repeat(StreamTypes.Video, Inputs.Count);
        }

        public string GetFilter()
        {
            // Each group becomes its own chain, and the chains are separated by ';'.
            return string.Join(";", GroupInputsWithOutputs().Select(x => x.GetFilter(this)));
        }
        protected virtual IEnumerable<GroupedLabels> GroupInputsWithOutputs()
        {
            yield return new(Inputs, Outputs);
        }
        protected record GroupedLabels(IList<IFfmpegFilterComplexLinkLabel> Inputs, IList<IFfmpegFilterComplexLinkLabel> Outputs)
        {
            public GroupedLabels(IFfmpegFilterComplexLinkLabel input, IFfmpegFilterComplexLinkLabel output) : this([input], [output])
            {

            }
            public string GetFilter(BaseComplexFilterArgument argument)
            {
                // The three parts are concatenated with no separator between them. Labels within
                // the input part or the output part are separated by a space.
                return string.Join("", [
                    string.Join(" ", Inputs.Select(x => x.FilterLabel)),
                    argument.GetFilterString(),
                    string.Join(" ", Outputs.Select(x => x.FilterLabel)),
            ]);
            }
        }

        public override string ToString()
        {
            return GetFilter();
        }


    }

    public class ComplexFilterArgument<TFilter>(TFilter filter) : BaseComplexFilterArgument
        where TFilter : FilterSpecBase
    {
        public TFilter FilterSpec { get; } = filter;
        /// <summary>
        /// Reinterprets the spec's Inputs value as StreamTypes flags by its numeric value.
        /// </summary>
        protected override StreamTypes AcceptedInputs => (StreamTypes)FilterSpec.Inputs;
        protected override string FilterName => FilterSpec.Filter;
        protected override IEnumerable<string> GetValues()
        {
            var v = FilterSpec.Options;
            // Blank or whitespace-only options yield no value, so the filter renders as its bare
            // name.
            if (v is not null && !string.IsNullOrWhiteSpace(v))
                yield return v;
        }

        public override IEnumerable<StreamTypes> GetOutputStreamTypes()
        {
            // Gives one output type per input label, each taken from the spec's Outputs value.
            return Enumerable.Repeat(FilterSpec.Outputs, Inputs.Count).Cast<StreamTypes>();
        }

        protected override IEnumerable<GroupedLabels> GroupInputsWithOutputs()
        {
            // Throws when the label lists differ in length, because each input is paired with the
            // output at the same index. For example, inputs in0 and in1 with outputs out0 and out1
            // give the two chains "in0 f out0" and "in1 f out1".
            if (Inputs.Count != Outputs.Count) throw new InvalidOperationException();
            return Inputs.Select((t, i) => new GroupedLabels(t, Outputs[i]));
        }
    }

    [Obsolete("Code smell avoid using")]
    internal class ComplexFilterUpdateArgument(
        Action<IList<IComplexFilterArgument>> modifyComplexFilter) : BaseArgument, IModifyFilterComplex
    {
        /// <summary>
        /// A null action is rejected at construction, so Update can call it without a check.
        /// </summary>
        private readonly Action<IList<IComplexFilterArgument>> _ModifyComplexFilter = modifyComplexFilter ?? throw new ArgumentNullException(nameof(modifyComplexFilter));

        public void Update(IList<IComplexFilterArgument> arguments)
        {
            _ModifyComplexFilter(arguments);
        }
    }
}
