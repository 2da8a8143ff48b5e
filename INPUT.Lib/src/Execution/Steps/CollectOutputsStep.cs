/*
 * Gathers published outputs into a list per async flow: Begin starts and returns a fresh list, and
 * Publish appends only after Begin.
 */
using INPUT.Lib.Arguments;
using INPUT.Lib.NodeData;

namespace INPUT.Lib.Execution.Steps;

public class CollectOutputsStep : PublishOutputStepBase
{
  private static AsyncLocal<List<OutputData>?> Outputs { get; } = new();

  public static IReadOnlyList<OutputData> Begin() => Outputs.Value = [];

  protected override void Publish(OutputData outputData) => Outputs.Value?.Add(outputData);
}

public record OutputData(FileInfo OutputFile, INodeData OutputNodeData);
