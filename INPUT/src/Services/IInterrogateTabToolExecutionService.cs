/*
 * Contract for exporting a node's metadata to a save path and for running an interrogate tool on a
 * source file, optionally at a current frame. Only the export takes a CancellationToken.
 */
using System.Threading;
using System.Threading.Tasks;
using INPUT.Lib.Models.Framing;
using INPUT.ViewModels.Nodes;
using INPUT.ViewModels.Tabs;

namespace INPUT.Services;

public interface IInterrogateTabToolExecutionService
{
    Task ExportMetadata(BaseInputNode node, string savePath, string originalFilePath, CancellationToken token);
    Task RunProcess(InterrogateTool tool, string sourceFile, Frame? currentFrame);
}
