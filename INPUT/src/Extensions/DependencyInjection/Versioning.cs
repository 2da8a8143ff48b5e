/*
 * Settings section named after its class: migration count and deployed templates.
 */
namespace INPUT.Properties;

public class Versioning {
	public const string SectionKey = nameof(Versioning);

	public int Migrations { get; set; }
	public string? DeployedTemplates { get; set; }
}
