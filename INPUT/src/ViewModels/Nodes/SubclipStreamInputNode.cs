/*
 * Represents one subclip of a stream inside a parent file as a node. The constructor stores the
 * subclip and marks the node as having a format date when the subclip's first frame carries a
 * parsed timestamp. CreateData then packs the node's settings, the subclip and the parent file
 * node's data into a SubclipStreamInputNodeData.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Lib.Messages;
using INPUT.Lib.Models;
using INPUT.Lib.Models.Framing;
using INPUT.Lib.NodeData;
using INPUT.ViewModels.Settings;
using Newtonsoft.Json;
using System.Collections.Concurrent;

namespace INPUT.ViewModels.Nodes
{
    [JsonObject(MemberSerialization.OptIn)]
    public partial class SubclipStreamInputNode : StreamInputNode, ISubclipNode
    {
        /// <summary>
        /// Serialized under its own name; the private setter lets deserialization restore it after
        /// the parameterless constructor.
        /// </summary>
        [JsonProperty(PropertyName = nameof(Subclip))]
        public Subclip Subclip { get; private set; }

        [ObservableProperty]
        private bool _IsFocused;

        public SubclipStreamInputNode(
            Stream stream,
            Subclip subclip,
            FileInputNode parent,
            IMessenger messenger)
            : base(stream, parent, messenger)
        {
            Subclip = subclip;

            // Set timestamp.
            if (Subclip.StartingFrame?.ParsedTimestamp?.Timestamp is DateTime ts)
            {
                // If any link in the chain is null, the date fields keep whatever the base
                // constructor set.
                HasFormatDateTime = true;
                FileDateTime = ts;
            }
        }

        [JsonConstructor]
        protected SubclipStreamInputNode()
        { }

        protected override INodeData CreateData()
        {
            // The cast requires the parent's data to be FileInputNodeData, or it throws.
            return new SubclipStreamInputNodeData(
                this,
                Name,
                ForceInputCodec,
                InputFrameRate,
                OutputTypes,
                NodeMetadata,
                (FileInputNodeData)FileNode.GetData(),
                Stream,
                Subclip,
                State,
                PreviewImage);
        }
    }
}
