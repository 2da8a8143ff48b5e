namespace INPUT.Properties;

/// <summary>
/// The app-identity section the host configuration seeds (name, project extension and registry names).
/// </summary>
public class HatGeneralSettings
{
  public string? AppName { get; set; }

  public string? ProjectExtension { get; set; }

  public string? EnterpriseRegistryName { get; set; }

  public string? AppRegistryName { get; set; }
}
