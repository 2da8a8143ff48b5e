// Compile-only stand-ins for the WPF-bound app types that the linked licensing files name
// (the dialog service and the tab view models used in typeof checks); no test reaches them.
namespace INPUT.Interfaces
{
    public interface IDialogService : INPUT.Lib.Services.ICoreDialogService { }
}

namespace INPUT.ViewModels.Tabs
{
    public class WorkflowTabViewModel { }
}

namespace INPUT.ViewModels.Tabs.Tools
{
    public class DuplicateFileDetectionToolViewModel { }
    public class CameraMatchOverlayViewModel { }
}

namespace INPUT.ViewModels.NarrativeReport
{
    public class DocumentSetViewModel { }
}

namespace INPUT.ViewModels.VfrLightboard
{
    public class VfrLightboardViewModel { }
}
