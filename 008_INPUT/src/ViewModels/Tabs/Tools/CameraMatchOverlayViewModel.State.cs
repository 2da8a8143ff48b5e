using CommunityToolkit.Mvvm.ComponentModel;

using INPUT.Extensions;
using INPUT.Messages;
using INPUT.ViewModels.Dcs;
using INPUT.ViewModels.Tabs.Processing;

namespace INPUT.ViewModels.Tabs.Tools;

public partial class CameraMatchOverlayViewModel
{
}
