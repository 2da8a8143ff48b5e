/*
 * Shows display-ready facts about the node assigned to Node: its path, forced input codec, content
 * warning, frame rate, file date, offset and whether that date is UTC. Every property is computed
 * from the node on each read and nothing is cached. Instead, a single change notification tells
 * bindings to re-read everything. That notification is sent when Node changes, or when a
 * Metadata.MetadataUpdated message arrives whose sender is the current node's NodeMetadata. The
 * constructor registers the instance with the messenger so those messages reach Receive.
 */
using System;
using CommunityToolkit.Mvvm.ComponentModel;
using INPUT.Lib.Extensions;
using INPUT.Lib.NodeData;
using INPUT.Properties;
using INPUT.Localization;
using INPUT.Services;
using INPUT.ViewModels.Nodes;
using CommunityToolkit.Mvvm.Messaging;

namespace INPUT.Models
{
    public partial class GeneralFileInfo : ObservableRecipient, IRecipient<Metadata.MetadataUpdated>
    {
        #region Node

        [ObservableProperty]
        private BaseInputNode _Node;

        /// <summary>
        /// Runs from the generated Node setter after the value changes, so every derived property
        /// is refreshed for the new node.
        /// </summary>
        partial void OnNodeChanged(BaseInputNode value)
        {
            this.NotifyAllProperties();
        }

        #endregion
        #region Localizer

        private ILocalizer Localizer { get; }

        #endregion

        /// <summary>
        /// Yields null when Node is null or is not a BaseInputNode. Otherwise the codec text is
        /// decorated with an automatic marker using the localizer.
        /// </summary>
        public string ParsedForceInputCodec
            => this.Node is BaseInputNode inputNode
                ? inputNode.ForceInputCodec.DecorateWithAutoFlag(inputNode, this.Localizer)
                : null;

        public string FilePath
        {
            get
            {
                switch (this.Node)
                {
                    // This case is checked first, so a node that is both an attachment and a file
                    // node shows the localized type name instead of a path.
                    case IPdfAttachment:
                        return typeof(IPdfAttachment).GetLocalizedDisplayName(Localizer);
                    case BaseFileInputNode fileNode:
                        return fileNode.FilePath;
                    // A stream node has no path of its own and reports the path of the file node
                    // it belongs to.
                    case StreamInputNode streamNode:
                        return streamNode.FileNode.FilePath;
                    default:
                        return null;
                }
            }
        }

        public bool HasContentWarning
            => this.Node is BaseInputNode inputNode
                ? inputNode.NodeMetadata.GetNodeHasContentWarning()
                : false;

        public double? FrameRate
            => this.Node is BaseInputNode inputNode
                    ? inputNode.InputFrameRate
                    : null;

        public DateTime? FileDateTime
            => this.Node is BaseInputNode inputNode
                    ? inputNode.NodeMetadata.GetFileDateTime()
                    : null;

        public TimeSpan? Offset
            => this.Node is BaseInputNode inputNode
                    ? inputNode.NodeMetadata.GetDateTimeOffset()
                    : null;

        public bool IsDateUtc
        {
            get
            {
                switch (this.Node)
                {
                    // Follows the same file-or-stream split as FilePath, with false for any other
                    // node or for no node.
                    case BaseFileInputNode fileNode:
                        return fileNode.IsUtcDateTime;
                    case StreamInputNode streamNode:
                        return streamNode.FileNode.IsUtcDateTime;
                    default:
                        return false;
                }
            }
        }

        public GeneralFileInfo(IMessenger messenger, ILocalizer localizer) : base(messenger)
        {
            this.Localizer = localizer ?? throw new ArgumentNullException(nameof(localizer));
            this.Messenger.RegisterAll(this);
        }

        /// <summary>
        /// Messages about other nodes' metadata are ignored, which keeps unrelated updates from
        /// refreshing this view.
        /// </summary>
        public void Receive(Metadata.MetadataUpdated message)
        {
            if (message.Sender == this.Node?.NodeMetadata)
            {
                this.NotifyAllProperties();
            }
        }

        private void NotifyAllProperties()
        {
            // An empty property name signals to INotifyPropertyChanged listeners that all
            // properties may have changed.
            OnPropertyChanged(string.Empty);
        }
    }
}
