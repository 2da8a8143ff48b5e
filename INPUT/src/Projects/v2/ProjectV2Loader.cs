/*
 * Opens a project archive, reads its data.json entry, and turns that JSON into a current
 * INPUT.Projects.ProjectViewModel. The text is passed through EncryptHelper.Decrypt and has its
 * root type name rewritten, then Json.NET deserializes it into the nested ProjectViewModel shape
 * declared below. Load then walks each input group and, based on the runtime tuple type of each
 * child, builds file, subclip, image-sequence or marker nodes, collecting per-file metadata
 * entries keyed by those nodes. If the archive has no data.json, the result is a project that
 * carries only its file path.
 */
using CommunityToolkit.Mvvm.Messaging;

using INPUT.Common.Utilities;
using INPUT.Extensions;
using INPUT.Lib;
using INPUT.Lib.Models;
using INPUT.Lib.Models.Framing;
using INPUT.Properties;
using INPUT.ViewModels.Nodes;

using Newtonsoft.Json;

using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace INPUT.Projects.v2;

internal static class ProjectV2Loader
{
    /// <summary>
    /// Matches a quoted type name for ViewModels.Project under either the Input or ProjectManager
    /// namespace in the INPUT assembly, quotes included, so Load can point the JSON root at the
    /// nested ProjectViewModel type below.
    /// </summary>
    private static Regex UpdateClassNamespace { get; } = new("(\"(?:Input|ProjectManager)\\.ViewModels\\.Project\\, INPUT\")");

    /// <summary>
    /// Both services are optional and fall back to the locator, so every node built here shares the
    /// same localizer and messenger instances.
    /// </summary>
    public static async Task<INPUT.Projects.ProjectViewModel> Load(string path, ILocalizer? localizer = null, IMessenger? messenger = null)
    {
        localizer ??= Locator.GetRequiredService<ILocalizer>();
        messenger ??= Locator.GetRequiredService<IMessenger>();

        // FileShare.Read lets other readers open the file while it is held but blocks writers; the
        // stream is disposed after the archive because both usings end with the method.
        using var fileStream = File.Open(path, FileMode.Open, FileAccess.Read, FileShare.Read);
        using (var archive = new ZipArchive(fileStream, ZipArchiveMode.Read))
        {
            // get JSON text
            var json = archive.GetEntry("data.json");

            // Without a data.json entry, control skips to the final return and yields an empty
            // project.
            if (json != null)
            {
                using var stream = new StreamReader(json.Open(), Encoding.UTF8);

                var text = await stream.ReadToEndAsync().ConfigureAwait(false);

                // The regex below runs on the result of Decrypt, so this step must come first or
                // the type names would not be found.
                text = EncryptHelper.Decrypt(text);
                // The replacement is the full name of the nested v2 ProjectViewModel plus its
                // assembly name, for example "INPUT.Projects.v2.ProjectViewModel, <assembly>", so
                // the $type on the root resolves to that class.
                text = UpdateClassNamespace.Replace(text, $"\"{typeof(ProjectViewModel).FullName}, {typeof(ProjectViewModel).Assembly.GetName().Name}\"");

                // TypeNameHandling.All reads $type on every object, which is what makes each
                // ProjectItem.Value arrive as the concrete tuple types tested below;
                // ProjectTypeBinder decides which names map to which types, and
                // PreserveReferencesHandling resolves $id/$ref links. The result may be null,
                // hence the null-conditional check further down.
                var projectV2 = JsonConvert.DeserializeObject<ProjectViewModel>(text, new JsonSerializerSettings
                {
                    TypeNameHandling = TypeNameHandling.All,
                    PreserveReferencesHandling = PreserveReferencesHandling.Objects,
                    ReferenceLoopHandling = ReferenceLoopHandling.Serialize,
                    SerializationBinder = new INPUT.Lib.Serialization.JsonSerializer.ProjectTypeBinder()
                });

                INPUT.Projects.ProjectViewModel project = new()
                {
                    ProjectFilePath = path
                };
                // Collects one entry per node whose path list carried an extra escaped information
                // string; keys are the node objects themselves.
                var metadata = new List<ProjectMetadata>();

                if (projectV2?.Inputs is not null)
                {
                    var fileGroups = new List<FileGroupInputNode>();

                    // Inputs.Value is expected to be a list of groups; a value of another type
                    // makes this cast throw InvalidCastException.
                    foreach (var item in (List<ProjectItem>)projectV2.Inputs.Value!)
                    {
                        // Each group is a tuple of group name, child items, and optional settings.
                        var container = (Tuple<string, List<ProjectItem>, ProjectInputItemSettings?>)item.Value!;
                        var fileGroup = new FileGroupInputNode(container.Item1);

                        fileGroups.Add(fileGroup);

                        if (container.Item3 is not null)
                        {
                            fileGroup.Name = container.Item3.Name;
                            // Only positive rates are applied, so 0 leaves the node's own default
                            // frame rate.
                            if (container.Item3.FrameRate > 0)
                                fileGroup.InputFrameRate = container.Item3.FrameRate;
                            fileGroup.IsItemExpanded = container.Item3.IsExpanded;

                            // A null or unrecognized codec name makes TryParse return false and
                            // leaves the node's codec unchanged.
                            if (Enum.TryParse<Lib.FileList.ForceInputCodec>(container.Item3.ForceInputVideoCodec, out var forceInputCodec))
                                fileGroup.ForceInputCodec = forceInputCodec;
                        }

                        // Children are matched by exact tuple runtime type in order; a child
                        // matching none of the shapes is skipped without error.
                        foreach (var c in container.Item2)
                        {
                            if (c.Value is Tuple<List<string>, List<ProjectItem>, object, ProjectInputItemSettings?> fileTuple)
                            {
                                FileInputNode file;

                                // A two-element path list means the first element is a URI-escaped
                                // information string and the last is the file path, for example
                                // ["Codec%20info", "C:\\a.mp4"] gives a node on C:\\a.mp4 and a
                                // metadata value of "Codec info"; any other count uses only the
                                // last element, and an empty list makes Last throw.
                                switch (fileTuple.Item1)
                                {
                                    case [.., var filePath]
                                    when fileTuple.Item1.Count == 2:
                                        file = new FileInputNode(fileTuple.Item1.Last(), localizer, messenger);

                                        // M5 - make sure we put the metadata menu properly there
                                        metadata.Add(new ProjectMetadata
                                        {
                                            Key = file,
                                            Name = localizer.VideoFileInformation,
                                            Value = Uri.UnescapeDataString(fileTuple.Item1[0])
                                        });
                                        break;
                                    default:
                                        file = new FileInputNode(fileTuple.Item1.Last(), localizer, messenger);
                                        break;
                                }

                                if (fileTuple.Item4 is not null)
                                {
                                    file.IsItemExpanded = fileTuple.Item4.IsExpanded;

                                    if (fileTuple.Item4.FrameRate > 0)
                                        file.InputFrameRate = fileTuple.Item4.FrameRate;

                                    if (Enum.TryParse<Lib.FileList.ForceInputCodec>(fileTuple.Item4.ForceInputVideoCodec, out var forceInputCodec))
                                        file.ForceInputCodec = forceInputCodec;
                                }

                                // The third tuple item must be FfmpegMetadata or this cast throws.
                                var metadataV2 = (FfmpegMetadata)fileTuple.Item3;

                                if (metadataV2.MarkIn is not null ||
                                    metadataV2.MarkOut is not null)
                                {
                                    // A section is created when either mark exists; its stream
                                    // index comes from the mark-in frame if present, otherwise
                                    // from the mark-out.
                                    var markedSection = new MarkedSection(metadataV2.MarkIn?.MarkedFrame.StreamIndex ?? metadataV2.MarkOut!.StreamIndex)
                                    {
                                        MarkIn = metadataV2.MarkIn,
                                        MarkOut = metadataV2.MarkOut
                                    };
                                    file.MarkedSections.Add(markedSection);
                                }

                                fileGroup.Children.Add(file);
                                continue;
                            }

                            // Subclip shape: an inner tuple of name, path list, Subclip and
                            // settings, wrapped with a child list that is not read here.
                            if (c.Value is Tuple<Tuple<string, List<string>, object, ProjectInputItemSettings?>, List<ProjectItem>> nestedFileTuple)
                            {
                                var subclip = (Subclip)nestedFileTuple.Item1.Item3;
                                var fileMetadata = subclip.Metadata;
                                // Writes the last path into the subclip's own metadata object
                                // before it is wrapped, so the VideoFileInfo sees that file name.
                                fileMetadata.Format.FileName = nestedFileTuple.Item1.Item2.Last();

                                var subclipNode = new SubclipInputNode(subclip, new VideoFileInfo(fileMetadata, null), localizer, messenger);

                                if (nestedFileTuple.Item1.Item2.Count == 2)
                                {
                                    // M5 - make sure we put the metadata menu properly there
                                    metadata.Add(new ProjectMetadata
                                    {
                                        Key = subclipNode,
                                        Name = localizer.VideoFileInformation,
                                        Value = Uri.UnescapeDataString(nestedFileTuple.Item1.Item2[0])
                                    });
                                }

                                if (subclip.StartingFrame is not null ||
                                    subclip.EndingFrame is not null)
                                {
                                    // MarkIn is built only when both the starting frame and
                                    // starting key frame exist, combining them with the stored
                                    // distance; MarkOut takes the ending frame directly, so a
                                    // subclip with only an ending frame gets a section with
                                    // MarkOut alone.
                                    var markedSection = new MarkedSection(subclip.StartingFrame?.StreamIndex ?? subclip.EndingFrame!.StreamIndex)
                                    {
                                        MarkIn = subclip.StartingFrame is null || subclip.StartingKeyFrame is null
                                            ? null
                                            : new Lib.Models.MarkInFrame(subclip.StartingKeyFrame, subclip.StartingFrame, subclip.DistanceToStartingFrame),
                                        MarkOut = subclip.EndingFrame
                                    };
                                    subclipNode.MarkedSections.Add(markedSection);
                                }

                                if (nestedFileTuple.Item1.Item4 is not null)
                                {
                                    if (nestedFileTuple.Item1.Item4.FrameRate > 0)
                                        subclipNode.InputFrameRate = nestedFileTuple.Item1.Item4.FrameRate;

                                    subclipNode.IsItemExpanded = nestedFileTuple.Item1.Item4.IsExpanded;

                                    if (Enum.TryParse<Lib.FileList.ForceInputCodec>(nestedFileTuple.Item1.Item4.ForceInputVideoCodec, out var forceInputCodec))
                                        subclipNode.ForceInputCodec = forceInputCodec;
                                }

                                fileGroup.Children.Add(subclipNode);

                                continue;
                            }
                            
                            if (c.Value is Tuple<string, List<string>, ProjectInputItemSettings?> imageFileTuple)
                            {
                                var settings = imageFileTuple.Item3;
                                // The first path names the sequence; an empty list makes First
                                // throw.
                                var imageFile = new ImageSequenceInputNode(imageFileTuple.Item2.First());

                                if (settings is not null)
                                {
                                    if (settings.FrameRate > 0)
                                        imageFile.InputFrameRate = settings.FrameRate;

                                    imageFile.IsItemExpanded = settings.IsExpanded;

                                    if (Enum.TryParse<Lib.FileList.ForceInputCodec>(settings.ForceInputVideoCodec, out var forceInputCodec))
                                        imageFile.ForceInputCodec = forceInputCodec;
                                }

                                fileGroup.Children.Add(imageFile);

                                continue;
                            }

                            if (c.Value is Tuple<List<string>, string, BitmapGenerationData> bitmapFile0)
                            {
                                // The folder of the last path is created before the node is built;
                                // CreateDirectory does nothing if it already exists.
                                var directory = Path.GetDirectoryName(bitmapFile0.Item1.Last()) ?? "";

                                Directory.CreateDirectory(directory);

                                var markerInputNode = CreateMarkerInputNode(bitmapFile0.Item1.Last(),
                                                                            bitmapFile0.Item2,
                                                                            bitmapFile0.Item3);

                                fileGroup.Children.Add(markerInputNode);

                                continue;
                            }

                            // Same marker data with a plain string name; no folder is created for
                            // this shape.
                            if (c.Value is Tuple<string, string, BitmapGenerationData> bitmapFile1)
                            {
                                var markerInputNode = CreateMarkerInputNode(bitmapFile1.Item1,
                                                                            bitmapFile1.Item2,
                                                                            bitmapFile1.Item3);

                                fileGroup.Children.Add(markerInputNode);
                            }
                        }
                    }

                    // Assigned only when Inputs was present; otherwise FileGroups keeps whatever
                    // the new project starts with.
                    project.FileGroups = [.. fileGroups];
                }

                // Set even when no inputs were read, giving an empty array in that case.
                project.Metadata = metadata.ToArray();

                return project;
            }
        }

        return new INPUT.Projects.ProjectViewModel
        {
            ProjectFilePath = path
        };
    }

    /// <summary>
    /// Builds a marker node whose video info holds only the file name and format name from the
    /// generation data, with no other stream details, and places it at data.Frame; name and
    /// description come from the caller.
    /// </summary>
    internal static MarkerInputNode CreateMarkerInputNode(string name, string description, BitmapGenerationData data)
    {
        var node = new MarkerInputNode(new VideoFileInfo(new()
        {
            Format = new()
            {
                FileName = data.VideoFilePath,
                FormatName = data.Format
            }
        }, null), data.Frame);

        node.Name = name;
        node.Description = description;

        return node;
    }
}

/// <summary>
/// JSON shape that Load deserializes into. With opt-in serialization only the JsonProperty members
/// are read, and each ProjectItem property starts as an empty instance, so a key missing from the
/// JSON leaves an empty item rather than null.
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
public class ProjectViewModel
{
    [JsonProperty(PropertyName = "Name")]
    public string? Name { get; set; }

    [JsonProperty(PropertyName = "SelectedProfile")]
    public ProjectItem? SelectedProfile { get; set; } = new();

    [JsonProperty(PropertyName = "ReportAssets")]
    public ProjectItem? ReportAssets { get; set; } = new();

    /// <summary>
    /// Load reads Value here as a list of group items, each holding a tuple of name, children and
    /// settings.
    /// </summary>
    [JsonProperty(PropertyName = "Inputs")]
    public ProjectItem? Inputs { get; set; } = new();

    [JsonProperty(PropertyName = "InterrogatedFile")]
    public ProjectItem? InterrogatedFile { get; set; } = new();
}

/// <summary>
/// JSON shape of a report asset with a name and text, both required when an instance is created in
/// code; only the two marked properties take part in serialization.
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
internal abstract class ReportAsset
{
    [JsonProperty(PropertyName = "Name")]
    public required string Name { get; set; }

    [JsonProperty(PropertyName = "Text")]
    public required string Text { get; set; }
}
