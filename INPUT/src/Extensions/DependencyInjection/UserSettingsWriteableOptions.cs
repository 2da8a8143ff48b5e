/*
 * Writes changes to one options section back into the user settings JSON file, while serving
 * values as an ordinary options monitor. Update holds a lock shared by all instances for the same
 * settings type, loads the whole file, lets the caller change the current value in place, and
 * keeps only properties that differ from a new TSettings. It then rewrites the file; other
 * sections are carried over unchanged.
 */
using System.IO;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;

using CommunityToolkit.Diagnostics;

using INPUT.Lib.Services;
using INPUT.Properties;

using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;

namespace INPUT.Extensions.DependencyInjection;

public class UserSettingsWriteableOptions<TSettings> : OptionsMonitor<TSettings>, IWriteableOptions<TSettings>
	where TSettings : class, new()
{
	private static readonly object FileLock = new();

	public string SectionName { get; }

	public ILogger<UserSettingsWriteableOptions<TSettings>> Logger { get; }

	public UserSettingsWriteableOptions(string sectionName, IOptionsFactory<TSettings> factory, IEnumerable<IOptionsChangeTokenSource<TSettings>> sources, IOptionsMonitorCache<TSettings> cache, ILogger<UserSettingsWriteableOptions<TSettings>> logger) : base(factory, sources, cache)
	{
		// Throws for a null, empty or whitespace name, since it becomes the top-level JSON key.
		Guard.IsNotNullOrWhiteSpace(sectionName);
		SectionName = sectionName;
		Logger = logger ?? throw new ArgumentNullException(nameof(logger));
	}

	public void Update(Action<TSettings> applyChanges)
	{
		try {
			lock (FileLock)
			{
				var userSettings = ReadOrCreateUserSettingsJson();
				var currentValue = CurrentValue;

				applyChanges(currentValue);

				JsonObject sectionJson;
				// A property is dropped when its JSON text equals the default's, e.g. a value
				// still at its constructor default is not stored.
				if ((sectionJson = SerializeToNode(currentValue)?.AsObject()) is not null) {
					var defaults = SerializeToNode(new TSettings());
					sectionJson
						.Where(kv => (defaults?[kv.Key])?.ToJsonString() == kv.Value?.ToJsonString())
						.ToList()
						.ForEach(kv => sectionJson.Remove(kv.Key));
				}

				// An all-default section is removed, so the file holds only overrides.
				if (sectionJson is not null && sectionJson.Count > 0) userSettings[SectionName] = sectionJson;
				else userSettings.Remove(SectionName);

				var json = userSettings.ToJsonString(new JsonSerializerOptions {
					DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull,
					WriteIndented = true
				});

				File.WriteAllText(PathManager.UserSettingsFilePath, json);
			}
		} catch (IOException ex) {
			// Only IOException is logged and swallowed; other exceptions propagate to the caller.
			Logger.LogError(ex, "Failed to write user settings file {Path}", PathManager.UserSettingsFilePath);
		}
	}

	private static JsonNode? SerializeToNode(TSettings value) => JsonSerializer.SerializeToNode(value);

	internal static JsonObject ReadOrCreateUserSettingsJson()
	{
		// A missing file or a literal JSON null yields an empty object; malformed JSON throws from
		// Deserialize.
		if (!File.Exists(PathManager.UserSettingsFilePath)) return [];
		return JsonSerializer.Deserialize<JsonObject>(File.ReadAllText(PathManager.UserSettingsFilePath)) ?? [];
	}
}
