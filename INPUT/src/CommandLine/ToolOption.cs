namespace INPUT.CommandLine;

/// <summary>
/// The tools a launch can open on; <see cref="StartupOptions.Tool"/> carries the member's name.
/// </summary>
public enum ToolOption
{
	LightBoard,
	Workflow
}
