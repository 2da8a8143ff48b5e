// Compile-only stand-ins for the WPF-bound app types that the linked licensing and About files name
// (the dialog service, as far as they call it, and the tab view models used in typeof checks).
namespace INPUT.Interfaces
{
    public interface IDialogService : INPUT.Lib.Services.ICoreDialogService
    {
        Task<string> GetFileSavePath(INPUT.Models.DialogData dialogData) => throw new NotSupportedException();
    }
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
