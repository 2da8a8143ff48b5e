/*
 * Backs a settings dialog for a frame-extraction node. The toolkit generates observable properties
 * from these fields for the view to bind to, and the two count fields stay text so that invalid
 * entries can be held and reported.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.ComponentModel.Validation;
using INPUT.Interfaces;
using INPUT.Properties;
using INPUT.Lib.NodeData;
using INPUT.ViewModels.Nodes;
using System.ComponentModel.DataAnnotations;

namespace INPUT.ViewModels.Dialogs.Nodes;

public partial class ExtractFramesSettingsViewModel : DialogViewModel
{
    [ObservableProperty]
    private INode _Node;

    [Display(Name = nameof(Resources.MiddleNode_ExtractFrames_FrameType_Text), ResourceType = typeof(Resources))]
    [ObservableProperty]
    private SelectFrameType _FrameType;

    /// <summary>
    /// This stays a string so that IntegerValidation can flag non-numeric text, and
    /// NotifyDataErrorInfo makes the generated setter validate it on every change.
    /// </summary>
    [Display(Name = nameof(Resources.MiddleNode_ExtractFrames_MaximumFrames_Text), ResourceType = typeof(Resources))]
    [IntegerValidation]
    [NotifyDataErrorInfo]
    [ObservableProperty]
    private string _MaximumFrames = string.Empty;

    /// <summary>
    /// This uses the same text-plus-validation pattern as MaximumFrames.
    /// </summary>
    [Display(Name = nameof(Resources.MiddleNode_ExtractFrames_EveryNthFrame_Text), ResourceType = typeof(Resources))]
    [IntegerValidation]
    [NotifyDataErrorInfo]
    [ObservableProperty]
    private string _EveryNthFrame = string.Empty;

    /// <summary>
    /// Both services pass straight to DialogViewModel, and no field is set here.
    /// </summary>
    public ExtractFramesSettingsViewModel(IMessenger messenger, IDispatcher dispatcher) : base(messenger, dispatcher)
    {
    }
}
