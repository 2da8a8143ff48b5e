/*
 * Migration version 7 removes .xls, .xlsx, .csv and .csu from the ignored-file extensions. Run
 * reads the user settings JSON file directly to check for a Services.IgnoreFilesSettings section,
 * then rewrites the list through the writeable options' Update callback, keeping the other
 * extensions in order.
 */
using System.IO;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using INPUT.Lib.Services;
using INPUT.Properties;
using INPUT.Services;
using INPUT.ViewModels.FileList;

namespace INPUT.Migrations;

internal class RemoveIgnoredSpreadsheetExtensions(IWriteableOptions<IgnoreFilesSettings> options) : IMigration<object>
{
    public int Version => 7;

    public IWriteableOptions<IgnoreFilesSettings> Options => options;

    public Task Run(object? item)
    {
        FileInfo file = new(PathManager.UserSettingsFilePath);
        // Without a settings file there is nothing to migrate.
        if (!file.Exists)
        {
            return Task.CompletedTask;
        }

        JsonElement element = UserSettings(file).RootElement;
        if (element.TryGetProperty("Services", out JsonElement services)
            && services.TryGetProperty("IgnoreFilesSettings", out _))
        {
            Options.Update(x =>
            {
                IgnoreFilesSettings options = x;

                List<string> exts = [];

                // Matching is whole-string and case-insensitive: ".XLSX" is removed, while ".xlsm"
                // or "xlsx" without the dot are kept.
                exts.AddRange(x.Extensions.Where(e => !Regex.IsMatch(e, @"^\.(?:xlsx?|cs[vu])$", RegexOptions.IgnoreCase)));

                options.Extensions = [.. exts];
            });
        }

        static JsonDocument UserSettings(FileInfo file)
        {
            // Comments and trailing commas are allowed, so hand-edited settings files still parse.
            JsonDocumentOptions opts = new()
            {
                CommentHandling = JsonCommentHandling.Skip,
                AllowTrailingCommas = true
            };

            using Stream stream = file.OpenRead();
            return JsonDocument.Parse(stream, opts);
        }

        return Task.CompletedTask;
    }
}
