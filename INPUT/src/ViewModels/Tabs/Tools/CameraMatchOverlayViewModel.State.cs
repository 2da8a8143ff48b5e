using CommunityToolkit.Mvvm.ComponentModel;

using INPUT.Extensions;
using INPUT.Messages;

namespace INPUT.ViewModels.Tabs.Tools;

public partial class CameraMatchOverlayViewModel : ObservableRecipient
{
}
