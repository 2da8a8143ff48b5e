using Velopack;
using Velopack.Locators;

namespace INPUT.Properties;

/// <summary>
/// Where the running copy was installed from: a Velopack install keeps its settings under its channel's name.
/// </summary>
public class FileManager
{
	public static bool IsVelopackApp() => VelopackLocator.Current.CurrentlyInstalledVersion is not null;
}

internal static class VelopackAppExtensions
{
	extension(VelopackApp)
	{
		/// <summary>The release channel the installed copy updates from.</summary>
		public static string ChannelName => VelopackLocator.Current.Channel ?? string.Empty;
	}
}
