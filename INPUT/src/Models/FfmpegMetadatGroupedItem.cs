/*
 * Holds a name and an initially empty, mutable list of metadata items, and returns that name from
 * ToString so the group shows as its own label.
 */
using System.Collections.Generic;
using CommunityToolkit.Mvvm.ComponentModel;
using INPUT.Lib.NodeData;
using INPUT.Properties;
using INPUT.Services;
using CommunityToolkit.Mvvm.Messaging;

namespace INPUT.Models
{
    public class FfmpegMetadatGroupedItem
    {
        public string Name { get; }
        public IList<FfmpegMetadataItem> Items { get; }

        public FfmpegMetadatGroupedItem(string name)
        {
            this.Name = name;
            this.Items = new List<FfmpegMetadataItem>();
        }

        public override string ToString()
        {
            return this.Name;
        }
    }
}
