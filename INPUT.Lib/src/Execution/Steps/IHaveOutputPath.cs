/*
 * Exposes the output path string of an implementing step.
 */
namespace INPUT.Lib.Execution.Steps;

public interface IHaveOutputPath
{
    string OutputPath { get; }
}
