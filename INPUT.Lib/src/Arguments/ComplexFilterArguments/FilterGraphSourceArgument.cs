using System.Collections.Generic;
using System.Linq;
using Norderio.Ffmpeg.Filters;
using INPUT.Lib.Models;

namespace INPUT.Lib.Arguments.ComplexFilterArguments;

/// <summary>
/// A <see cref="IComplexFilterArgument"/> for nodes with a <see cref="FilterSpecBase"/>
/// </summary>
/// <typeparam name="TFilter">The <see cref="FilterSpecBase"/> the node uses</typeparam>
/// <remarks>
/// We need this because not every filter graph gets its input from an essence stream
/// </remarks>
internal class FilterGraphSourceArgument<TFilter>
    : ComplexFilterArgument<TFilter> where TFilter : FilterSpecBase
{
    public FilterGraphSourceArgument(TFilter filter) : base(filter) { }

    /// <inheritdoc />
    public override IEnumerable<IFilterComplexInput>
        GetInputStreams(IEnumerable<IFilterComplexInput> inputs)
    {
        // Materialised once so the filter below never enumerates a lazy source twice; an array
        // argument is used as it is.
        IEnumerable<IFilterComplexInput> enumerable = inputs as IFilterComplexInput[] ?? inputs.ToArray();

        // Only a label with stream index -1 whose stream type equals the filter's input type
        // qualifies, and at most one is taken. An empty result means the source has no input.
        return enumerable
            .Where(x => x.Label is StreamInputLinkLabel
            {
                InputStreamIndex: -1
            } && (int)x.StreamTypes == (int)FilterSpec.Inputs)
            .Take(1);
    }

    public override IEnumerable<StreamTypes> GetOutputStreamTypes()
        => [(StreamTypes)FilterSpec.Outputs];

    protected override IEnumerable<GroupedLabels> GroupInputsWithOutputs()
    {
        // A source links nothing in, so its one group maps no inputs to the first output. Outputs
        // must already hold at least one label.
        yield return new GroupedLabels([], [Outputs[0]]);
    }
}
