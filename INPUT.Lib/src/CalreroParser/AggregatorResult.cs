/*
 * Wraps the list of items an aggregation produced, where each FileItem takes its Name from the
 * file's name and the parameterless form gives an empty list.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace INPUT.Lib.CalreroParser;

public abstract record AggregatorItemBase(string Name);
public record FileItem(FileInfo Item) : AggregatorItemBase(Item.Name);

public record AggregatorResult(IReadOnlyList<AggregatorItemBase> Items)
{
    public AggregatorResult() : this(Array.Empty<AggregatorItemBase>())
    {
    }
}
