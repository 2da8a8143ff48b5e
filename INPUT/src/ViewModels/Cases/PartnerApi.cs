/*
 * Message records that carry file group or file nodes for downloading, listing, replacing and
 * requeueing remote files; two of them derive from DeferrableMessage.
 */
using System.Collections.Generic;
using INPUT.Lib.Messages;
using INPUT.ViewModels.Nodes;

namespace INPUT.ViewModels.Cases;

public record DownloadPartnerEvidenceMessage(IEnumerable<FileGroupInputNode> FileGroups) : DeferrableMessage;

public record AddRemoteFileNodesToFileListMessage(IEnumerable<FileGroupInputNode> FileGroups);

public record ReplaceRemoteFileNodesMessage(string FilePath, string NodeName, FileInputNode RemoteNode);

public record StartedDownloadOfCaseEvidenceMessage();

public record RequeueRemoteNodeMessage(IReadOnlyList<FileInputNode> Nodes) : DeferrableMessage
{
    /// <summary>
    /// The cast selects the primary constructor; without it, this(Nodes) would bind back to this
    /// params overload.
    /// </summary>
    public RequeueRemoteNodeMessage(params FileInputNode[] Nodes) : this((IReadOnlyList<FileInputNode>)Nodes)
    {
    }
}
