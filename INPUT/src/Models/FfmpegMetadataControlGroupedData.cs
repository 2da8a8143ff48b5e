/*
 * Adds a separate grouped-item list to the titled metadata data, and always leaves the inherited
 * Items list empty.
 */
using System.Collections.Generic;

namespace INPUT.Models;

public class FfmpegMetadataControlGroupedData(string title, IList<FfmpegMetadatGroupedItem> groupedItems)
    : FfmpegMetadataControlData(title)
{
    public IList<FfmpegMetadatGroupedItem> GroupedItems { get; } = groupedItems;
}
