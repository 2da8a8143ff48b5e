using CommunityToolkit.Mvvm.Messaging;
using CommunityToolkit.Mvvm.Messaging.Messages;
using INPUT.Lib.Models;
using INPUT.Models;
using INPUT.Services;
using Microsoft.Extensions.Logging;
using OpenCvSharp;
using Telerik.Windows.Documents.Spreadsheet.Formatting;

namespace INPUT.ViewModels.Nodes.Macroblock;

/// <summary>
/// Shared base for nodes that analyze an input video for macroblocks.
/// </summary>
public abstract class MacroblockAnalysisNode : BaseNode, System.ICloneable
{
    /// <summary>
    /// Forwards to the typed Clone so both paths return the same copy.
    /// </summary>
    object System.ICloneable.Clone() => Clone();

    public MacroblockAnalysisNode Clone()
    {
        // MemberwiseClone is shallow, so reference-typed fields such as collections are shared
        // between the clone and the original.
        return (MacroblockAnalysisNode)MemberwiseClone();
    }

    /// <summary>
    /// Never assigned here, so it reads false unless a subclass overrides it.
    /// </summary>
    public override bool ShowSettings { get; }
}
