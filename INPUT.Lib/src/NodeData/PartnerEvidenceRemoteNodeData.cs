/*
 * Represents an input node that points at remotely held evidence, identified by an evidence id
 * with optional partner, original-file and streaming-file ids. Equality and hashing rest on those
 * four ids only. The class converts implicitly to an EcomEvidenceReference carrying the same ids.
 * Its IsActive, Progress and State setters push each change to Source when Source implements
 * IHandleStateChanges.
 */
using INPUT.Lib.Arguments.Interfaces;
using INPUT.Lib.Models;
using INPUT.Lib.NodeData;
using System;

namespace INPUT.Lib.NodeData
{
    public class PartnerEvidenceRemoteNodeData : IInputNodeData, INodeData, IEquatable<INodeData>, IHaveOutputType
    {
        public PartnerEvidenceRemoteNodeData(string name, Guid? partnerId, Guid evidenceId, object source)
        {
            Name = name;
            PartnerId = partnerId;
            EvidenceId = evidenceId;
            Source = source;
        }

        /// <summary>
        /// Copies the four ids into a new EcomEvidenceReference; Name, Source and the state
        /// properties are not carried over.
        /// </summary>
        public static implicit operator EcomEvidenceReference(PartnerEvidenceRemoteNodeData data)
        {
            return new EcomEvidenceReference(data.EvidenceId)
            {
                PartnerId = data.PartnerId,
                OriginalFileId = data.OriginalFileId,
                StreamingFileId = data.StreamingFileId
            };
        }

        public bool Equals(INodeData other)
        {
            // Accepts any instance of this class or a subclass, and Name, Source and the running
            // state do not affect the result. Two null nullable-Guid ids count as matching.
            if (other is PartnerEvidenceRemoteNodeData p2)
            {
                return this.PartnerId == p2.PartnerId &&
                       this.EvidenceId == p2.EvidenceId &&
                       this.OriginalFileId == p2.OriginalFileId &&
                       this.StreamingFileId == p2.StreamingFileId;
            }
            return false;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj)) return true;
            if (obj is null) return false;

            // An object that is not an INodeData becomes null through as, and Equals(INodeData)
            // then returns false.
            return Equals(obj as INodeData);
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(PartnerId, EvidenceId, OriginalFileId, StreamingFileId);
        }

        private bool isActive;

        public bool IsActive
        {
            get => isActive;
            set
            {
                // Notifies only on a real change, and assigns before notifying, so the handler
                // receives the new value together with the current Progress and State.
                if (isActive != value)
                {
                    isActive = value;
                    (this.Source as IHandleStateChanges)?.StateChanged(this.IsActive, this.Progress, this.State);
                }
            }
        }

        private int progress;

        public int Progress
        {
            get => progress;
            set
            {
                if (progress != value)
                {
                    progress = value;
                    (this.Source as IHandleStateChanges)?.StateChanged(this.IsActive, this.Progress, this.State);
                }
            }
        }

        private InputNodeState state;

        public InputNodeState State
        {
            get => state;
            set
            {
                if (state != value)
                {
                    state = value;
                    (this.Source as IHandleStateChanges)?.StateChanged(this.IsActive, this.Progress, this.State);
                }
            }
        }

        public object Source { get; }

        public string Name { get; }

        public Guid? PartnerId { get; init; }

        public Guid EvidenceId { get; }

        public Guid? OriginalFileId { get; init; }

        public Guid? StreamingFileId { get; init; }

        string IInputNodeData.PreviewImage { get; set; }

        /// <summary>
        /// This property has no setter and is not assigned in this class, so it returns
        /// default(NodeDataTypes).
        /// </summary>
        NodeDataTypes IHaveOutputType.OutputTypes { get; }
    }
}
