/*
 * Exposes metadata for one file and its streams to a view. GetValue looks up one of the file's
 * items by its type. UpdateIndexDependentMetadataItems recomputes each stream item that has an
 * index-specific calculation. GeneralInfo is generated as an observable property, so setting it
 * raises change notifications.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.ComponentModel;

namespace INPUT.Models
{
    public partial class FfmpegMetadataViewModel : ObservableRecipient
    {
        [ObservableProperty]
        private GeneralFileInfo _GeneralInfo;

        public FfmpegMetadataControlData File { get; init; }

        public string GetValue(FfmpegMetadataItemType type)
        {
            var file = File;
            if (file is null)
            {
                return null;
            }

            // SingleOrDefault returns null when no item has this type, and throws if two or more
            // do.
            var entry = file.Items.SingleOrDefault((x) => x.Type == type);
            if (entry is null)
            {
                return null;
            }

            return entry.Value;
        }

        /// <summary>
        /// Defaults to an empty array, so the update loop below runs over nothing rather than
        /// failing when no streams were given.
        /// </summary>
        public IReadOnlyList<FfmpegMetadataControlData> Streams { get; init; } = new FfmpegMetadataControlData[] {};

        public async Task UpdateIndexDependentMetadataItems()
        {
            var streamItems = Streams.SelectMany(x => x.Items);
            foreach (var item in streamItems)
            {
                var calculateIndexSpecificItem = item.CalculateIndexSpecificItem;
                if (calculateIndexSpecificItem is null)
                {
                    continue;
                }

                // Each calculation is awaited before the next starts, so updates run one at a time
                // in order. Items without a calculation keep their current value.
                item.Value = await calculateIndexSpecificItem();
            }
        }
    }
}
