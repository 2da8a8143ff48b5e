/*
 * Describes a split filter that copies its inputs to several outputs: all inputs and outputs form
 * one group, each output gets the filter spec's input stream type, and the filter's only value is
 * the number of output labels.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Norderio.Ffmpeg.Filters;
using INPUT.Lib.Models;

namespace INPUT.Lib.Arguments.ComplexFilterArguments;

/// <summary>
/// An <see cref="IComplexFilterArgument"/> for a split filter
/// </summary>
internal class SplitFilterArgument
    : ComplexFilterArgument<SplitFilter>
{
    public SplitFilterArgument(SplitFilter filter) : base(filter) { }

    /// <inheritdoc />
    public override IEnumerable<StreamTypes> GetOutputStreamTypes()
    {
        return Enumerable.Repeat(FilterSpec.Inputs, FilterSpec.Count)
            .Cast<StreamTypes>();
    }

    protected override IEnumerable<GroupedLabels> GroupInputsWithOutputs()
    {
        yield return new GroupedLabels(Inputs, Outputs);
    }

    protected override IEnumerable<string> GetValues()
    {
        // Uses the count of attached output labels, not FilterSpec.Count.
        yield return Outputs.Count.ToString(CultureInfo.InvariantCulture);
    }
}
