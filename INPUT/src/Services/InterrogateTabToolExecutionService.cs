/*
 * Exports node metadata and launches external tools for interrogation. ExportMetadata passes the
 * node's data to the exporter only when a save path is given. RunProcess looks up a start
 * configuration for the tool from the source file and current frame, then starts a process.
 */
using INPUT.ViewModels.Tabs;
using INPUT.Lib.Settings;
using INPUT.Lib.Utilities;
using System.Diagnostics;
using INPUT.Lib.Services;
using INPUT.ViewModels.Nodes;

namespace INPUT.Services;

public class InterrogateTabToolExecutionService : IInterrogateTabToolExecutionService
{
	// Cache works fine here since settings won't change during app operation
	private readonly KeyedJumpTable<InterrogateTool, ProcessStartInfo> _ProcessDataForTool;
	private readonly IProcessManager _ProcessManager;
	private readonly IFfmpegMetadataExporter _MetadataExporter;

	public async Task ExportMetadata(BaseInputNode node, string savePath, string originalFilePath, CancellationToken token)
	{
		// A null, empty or whitespace path skips the export without error.
		if (!string.IsNullOrWhiteSpace(savePath))
		{
			await _MetadataExporter.ExportMetadata((Lib.NodeData.BaseInputNodeData)node.GetData(), savePath, originalFilePath, token).ConfigureAwait(false);
		}
	}

	public Task RunProcess(InterrogateTool tool, string sourceFile, Lib.Models.Framing.Frame? currentFrame)
	{
		// No process starts when the lookup yields null or anything other than a ProcessStartInfo.
		if (_ProcessDataForTool.Process(tool, [sourceFile, currentFrame]) is ProcessStartInfo config)
		{
			_ProcessManager.StartProcess(config);
		}

		// The start is not awaited, so the returned task is already complete.
		return Task.CompletedTask;
	}
}
