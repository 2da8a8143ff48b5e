/*
 * Holds a project's state for the view layer, with change notifications: its name, file path,
 * modification flags, time zone id, file groups and metadata. The display name follows the project
 * file path whenever one is set. Metadata can be filtered by key, by name, by both or by neither.
 * A project holding only selected nodes is built in three steps: copy this project through the
 * given serializer, widen the selection with the files hosting any selected subclips and markers,
 * then prune the copy's file groups to that set.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using INPUT.Interfaces;
using INPUT.ReportAssets;
using INPUT.ViewModels.Nodes;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace INPUT.Projects;

/// <summary>
/// With opt-in serialization only members carrying JsonProperty are read or written, so Name,
/// Version, the modified flags and ProjectFilePath never reach JSON.
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
public class ProjectViewModel : ObservableObject
{
    public const string PrimaryExtension = ".invproj";

    public static IEnumerable<string> AllExtensions => [".invproj", ".input"];

    private string _Name;

    public string Name
    {
        // Once a path is set the stored name is ignored; a path ending in "Demo.invproj" yields
        // "Demo".
        get => string.IsNullOrWhiteSpace(ProjectFilePath) ? _Name : Path.GetFileNameWithoutExtension(ProjectFilePath);
        set => SetProperty(ref _Name, value);
    }

    public int Version { get; set; }

    private bool _IsModified;

    public bool IsModified
    {
        get => _IsModified;
        set => SetProperty(ref _IsModified, value);
    }

    private bool _IsAutoBackupModified;

    public bool IsAutoSaveModified
    {
        get => _IsAutoBackupModified;
        set => SetProperty(ref _IsAutoBackupModified, value);
    }

    [JsonProperty(PropertyName = "UserTimeZoneId")]
    public string UserTimeZoneId { get; set; } = TimeZoneInfo.Local.Id;

    private string _ProjectFilePath;

    public string ProjectFilePath
    {
        get => _ProjectFilePath;
        set
        {
            // SetProperty returns true only on an actual change, and only then is Name notified,
            // since its getter depends on the path.
            if (SetProperty(ref _ProjectFilePath, value))
            {
                OnPropertyChanged(nameof(Name));
            }
        }
    }

    /// <summary>
    /// A null argument means no filter on that field: with both null every item is returned, and
    /// with both set an item must match both. A null Metadata array yields nothing.
    /// </summary>
    public IEnumerable<ProjectMetadata> GetMetadata(object key = null, string name = null)
    {
        if (Metadata is not { } metadata)
        {
            yield break;
        }

        foreach (var item in metadata)
        {
            if (key is null
                && name is null)
            {
                yield return item;
            }
            else if (key is not null
                     && name is not null)
            {
                if (Equals(item.Key, key)
                    && Equals(item.Name, name))
                {
                    yield return item;
                }
            }
            else if (key is not null
                     && Equals(item.Key, key))
            {
                yield return item;
            }
            else if (name is not null
                     && Equals(item.Name, name))
            {
                yield return item;
            }
        }
    }

    [JsonProperty(PropertyName = "FileGroups")]
    public FileGroupInputNode[] FileGroups { get; set; } = [];

    [JsonProperty(PropertyName = "Metadata")]
    public ProjectMetadata[] Metadata { get; set; } = [];

    [Obsolete("Required for project compatibility, but use NarrativeReportNode.ImageVideoAssets instead")]
    [JsonProperty(PropertyName = "ImageVideoAssets")]
    public List<ImageVideoAssets> ImageVideoAssets { get; set; }

    /// <summary>
    /// Newtonsoft honours this ShouldSerialize method, so the legacy asset list is still read from
    /// existing project files but never written back.
    /// </summary>
    public bool ShouldSerializeImageVideoAssets() => false;

    public ProjectViewModel ToSelectedItemsProject(IEnumerable<IInputNode> selectedNodes, Lib.Utilities.ISerializer serializer)
    {
        // The round trip yields a separate copy, so pruning its groups below leaves this project's
        // nodes untouched; members without JsonProperty, such as the path, are not carried over.
        var project = serializer.Deserialize<ProjectViewModel>(serializer.Serialize(this))
            ?? throw new InvalidOperationException("Failed to deserialize project");

        IReadOnlyList<IInputNode> allNodes = project.FileGroups is { } fileGroups
            ? fileGroups.SelectMany(fileGroup => FileListMixins.GetAllInputNodes(fileGroup)).ToList()
            : [];

        // This sequence is not materialized, so each Any check in KeepIncluded enumerates it again
        // from the start, with a fresh set of added files.
        var nodesToInclude = WithSourceFiles(selectedNodes);

        if (project.FileGroups is not null)
        {
            project.FileGroups = KeepIncluded(project.FileGroups).ToArray();
        }

        return project;

        // subclips and markers also bring along the file that hosts them, each file once
        IEnumerable<IInputNode> WithSourceFiles(IEnumerable<IInputNode> nodes)
        {
            var addedFiles = new HashSet<Guid>();

            foreach (var node in nodes)
            {
                yield return node;

                FileInputNode file = node switch
                {
                    ISubclipNode subclip => FileListMixins.GetFileInputNodeFromSubclip(allNodes, subclip),
                    MarkerInputNode marker => FileListMixins.GetFileInputNodeFromMarkerInputNode(allNodes, marker),
                    _ => null,
                };

                // HashSet.Add returns false for an Id already seen, so a file hosting several
                // selected subclips or markers is yielded once per enumeration.
                if (file is not null && addedFiles.Add(file.Id))
                {
                    yield return file;
                }
            }
        }

        // groups are kept with only their included children
        IEnumerable<T> KeepIncluded<T>(IEnumerable<T> nodes) where T : IInputNode
        {
            foreach (var node in nodes)
            {
                // A node whose Id is in the set is kept whole, including every child, selected or
                // not.
                if (nodesToInclude.Any(n => n.Id == node.Id))
                {
                    yield return node;
                    continue;
                }

                if (node is not FileGroupInputNode fileGroup)
                {
                    continue;
                }

                // Recursion prunes nested groups the same way, and ToArray finishes reading the
                // children before they are cleared below.
                var children = KeepIncluded<BaseInputNode>(fileGroup.Children).ToArray();
                // A group with no included descendants is dropped entirely.
                if (!children.Any())
                {
                    continue;
                }

                fileGroup.Children.Clear();
                fileGroup.Children.AddRange(children);
                yield return node;
            }
        }
    }
}
