/*
 * Pairs a title with a list of metadata items and looks up one item's value by its type.
 */
using System.Collections.Generic;
using System.Linq;
using CommunityToolkit.Mvvm.ComponentModel;

namespace INPUT.Models;

public class FfmpegMetadataControlData(string title, IList<FfmpegMetadataItem> items) : ObservableRecipient
{
    public FfmpegMetadataControlData(string title) : this(title, []) { }

    public string Title { get; } = title;

    public IList<FfmpegMetadataItem> Items { get; } = items;

    /// <summary>
    /// Returns null when no item has the type; SingleOrDefault throws if two items share it.
    /// </summary>
    public string? GetValue(FfmpegMetadataItemType type) => Items.SingleOrDefault(x => x.Type == type)?.Value;
}
