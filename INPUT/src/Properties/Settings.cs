/*
 * Designer-generated application settings kept only for reading legacy values, marked obsolete in
 * favour of the options pattern. Default exposes one synchronized instance, and
 * PreviousSettingsFile finds the newest user configuration file left by an earlier version so its
 * values can be read.
 */
using System.CodeDom.Compiler;
using System.Configuration;
using System.Runtime.CompilerServices;

using Velopack;

namespace INPUT.Properties {
	
	
	[global::System.Obsolete("Settings should use the Options pattern.")]
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "17.6.0.0")]
	internal sealed class Settings : global::System.Configuration.ApplicationSettingsBase {
		
		/// <summary>
		/// Synchronized wraps the instance so property access through Default is thread-safe.
		/// </summary>
		private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
		
		public static global::System.IO.FileInfo PreviousSettingsFile
		{
			get
			{
				var userConfig = global::System.Configuration.ConfigurationManager.OpenExeConfiguration(System.Configuration.ConfigurationUserLevel.PerUserRoamingAndLocal);
				// Climbs three levels from the current user config file: its folder, then two
				// ancestors, and searches from there.
				var versionDir = global::System.IO.Directory.GetParent(userConfig.FilePath)?.Parent?.Parent;
				if (versionDir is null || !versionDir.Exists) return null;
				// Matches user.config, or user.<channel> in lower case for a Velopack install, in
				// any subfolder except the current file. The newest is chosen by its folder name
				// parsed as a Version; unparseable names count as 0.0. No match returns null.
				return versionDir
					.EnumerateFiles($"user.{(FileManager.IsVelopackApp() ? VelopackApp.ChannelName.ToLower() : "config")}", System.IO.SearchOption.AllDirectories)
					.Where(f => f.FullName != userConfig.FilePath)
					.MaxBy(f => global::System.Version.TryParse(f.Directory?.Name, out var v) ? v : new(), new VersionComparison());
			}
		}
		
		public static Settings Default {
			get {
				return defaultInstance;
			}
		}

		/// <summary>
		/// User-scoped string with an empty default, read and written through the base indexer.
		/// </summary>
		[global::System.Configuration.UserScopedSettingAttribute()]
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		[global::System.Configuration.DefaultSettingValueAttribute("")]
		public string Stub {
			get {
				return ((string)(this["Stub"]));
			}
			set {
				this["Stub"] = value;
			}
		}

		/// <summary>
		/// Legacy ArcGIS API key; only read from earlier versions' files by the legacy configuration source.
		/// </summary>
		[global::System.Configuration.ApplicationScopedSettingAttribute()]
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		[global::System.Configuration.DefaultSettingValueAttribute("")]
		public string ArcGIS {
			get {
				return ((string)(this["ArcGIS"]));
			}
		}

		/// <summary>
		/// Legacy location-service API key; only read from earlier versions' files by the legacy configuration source.
		/// </summary>
		[global::System.Configuration.ApplicationScopedSettingAttribute()]
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		[global::System.Configuration.DefaultSettingValueAttribute("")]
		public string Location {
			get {
				return ((string)(this["Location"]));
			}
		}
	}
}
