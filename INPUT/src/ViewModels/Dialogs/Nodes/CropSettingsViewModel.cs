/*
 * Holds the crop settings a node dialog edits: width, height and the X and Y position, each kept
 * as text. The toolkit generates a public property for every field, and the setter raises change
 * notification. Through NotifyDataErrorInfo, the setter also checks each new value against the
 * IntegerValidation attribute. Display labels come from the Resources strings.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;

using INPUT.ComponentModel.Validation;
using INPUT.Interfaces;
using INPUT.Properties;
using INPUT.ViewModels.Nodes;

using System.ComponentModel.DataAnnotations;

namespace INPUT.ViewModels.Dialogs.Nodes;

public partial class CropSettingsViewModel : DialogViewModel, INodeDialogViewModel
{
    #region Properties
    #region Node

    /// <summary>
    /// The node whose crop settings this dialog shows, exposed as the generated Node property.
    /// </summary>
    [ObservableProperty]
    private INode _Node;

    #endregion

    #region Width
    /// <summary>
    /// The width of the crop.
    /// </summary>
    [NotifyDataErrorInfo]
    [IntegerValidation]
    [ObservableProperty]
    [Display(
        Name = nameof(Resources.SizeSetting_Width_Text),
        ResourceType = typeof(Resources))]
    private string _Width = string.Empty;
    #endregion

    #region Height
    /// <summary>
    /// The height of the crop.
    /// </summary>
    [NotifyDataErrorInfo]
    [IntegerValidation]
    [ObservableProperty]
    [Display(
        Name = nameof(Resources.SizeSetting_Height_Text),
        ResourceType = typeof(Resources))]
    private string _Height = string.Empty;
    #endregion

    #region X
    /// <summary>
    /// The X location of the crop.
    /// </summary>
    [NotifyDataErrorInfo]
    [IntegerValidation]
    [ObservableProperty]
    [Display(
        Name = nameof(Resources.MiddleNode_Crop_X_Text),
        ResourceType = typeof(Resources))]
    private string _X = string.Empty;
    #endregion

    #region Y
    /// <summary>
    /// The Y location of the crop.
    /// </summary>
    [NotifyDataErrorInfo]
    [IntegerValidation]
    [ObservableProperty]
    [Display(
        Name = nameof(Resources.MiddleNode_Crop_Y_Text),
        ResourceType = typeof(Resources))]
    private string _Y = string.Empty;
    #endregion
    #endregion

    #region Constructors
    /// <summary>
    /// Only forwards the messenger and dispatcher to the base class, so Node starts as null and all
    /// four crop values start as empty strings.
    /// </summary>
    public CropSettingsViewModel(
        IMessenger messenger, 
        IDispatcher dispatcher) 
        : base(messenger, dispatcher)
    {

    }
    #endregion
}
