/*
 * Builds the list of metadata categories offered for input nodes: a fixed set of built-in
 * categories, each with a localized display name and optional flags, plus any other metadata keys
 * found on nodes in the file list. GetCurrentCategories merges the two, with built-in entries
 * first, and drops node keys that a built-in entry already covers. GetValuesForCategory collects
 * the distinct non-default values stored under one key across the nodes. Both calls read the nodes
 * from the file list again each time, and the provider caches nothing.
 */
using INPUT.Lib.Extensions;
using INPUT.Interfaces;
using INPUT.Models;
using INPUT.Properties;
using INPUT.ViewModels.Nodes;

namespace INPUT.Services;

public class NodeMetadataCategoriesProvider : INodeMetadataCategoriesProvider
{
    /// <summary>
    /// Source of the nodes whose metadata is scanned on every call. The constructor guarantees it
    /// is non-null.
    /// </summary>
    private readonly IFileList _FileList;
    /// <summary>
    /// Turns each built-in category's localization key into its display name. It is called again
    /// each time GetBuiltInCategories is enumerated.
    /// </summary>
    private readonly ILocalizer _StringLocalizer;

    public NodeMetadataCategoriesProvider(
        IFileList fileList,
        ILocalizer stringLocalizer)
    {
        // The discard only performs the null check, so a missing dependency fails at construction
        // rather than on first use.
        _ = fileList ?? throw new ArgumentNullException(nameof(fileList));
        _FileList = fileList;
        _ = stringLocalizer ?? throw new ArgumentNullException(nameof(stringLocalizer));
        _StringLocalizer = stringLocalizer;
    }

    public IReadOnlyList<MetadataCategory> GetCurrentCategories()
    {
        // Start with all built-in categories
        var currentCategories = GetBuiltInCategories().ToList();

        // Add any existing metadata keys from nodes that aren't already in our list
        foreach (var existingCategory in GetExistingCategories())
        {
            // Keys are compared with ==, so when a node key matches a built-in key, the built-in
            // entry and its flags win. For example, nodes carrying Title and a custom key add only
            // the custom key. The check scans the growing list, so keys repeated across nodes are
            // also added once.
            if (!currentCategories.Any(x => x.MetadataKey == existingCategory.MetadataKey))
            {
                currentCategories.Add(existingCategory);
            }
        }

        // Callers get built-in categories in their declared yield order, followed by node-derived
        // keys in the order they were first seen.
        return currentCategories;
    }

    /// <summary>
    /// Only BaseInputNode instances are read; other node kinds returned by the file list are
    /// skipped.
    /// </summary>
    public IReadOnlyList<T> GetValuesForCategory<T>(string metadataKey)
    {
        ArgumentNullException.ThrowIfNull(metadataKey);

        // OfType<T> removes nulls and values not of type T, and the Where drops default(T). For
        // int, a stored 0 is dropped; for strings, only null is dropped. Distinct keeps first
        // occurrences in order, so values "A", null, "A", "B" give ["A", "B"].
        return _FileList
            .GetAllInputNodes()
            .OfType<BaseInputNode>()
            .Select(x => x.NodeMetadata.Get<T>(metadataKey))
            .OfType<T>()
            .Where(x => !EqualityComparer<T>.Default.Equals(x, default))
            .Distinct()
            .ToList();
    }

    /// <summary>
    /// Flattens every node's metadata entries and keeps one entry per key using
    /// MetadataKeyEqualityComparer. Each key is then wrapped in a MetadataCategory built from the
    /// key alone, so no localized name or flags are set for these entries. The query is lazy and
    /// runs only when GetCurrentCategories enumerates it.
    /// </summary>
    private IEnumerable<MetadataCategory> GetExistingCategories()
    {
        return _FileList
            .GetAllInputNodes()
            .OfType<BaseInputNode>()
            .SelectMany(x => x.NodeMetadata)
            .Distinct(new INPUT.Lib.NodeData.Metadata.MetadataKeyEqualityComparer())
            .Select(x => new MetadataCategory(x.Key));
    }

    /// <summary>
    /// Each enumeration creates new category objects and re-reads the localized strings, so changes
    /// to a returned category do not carry into later calls. The yield order here is the order
    /// GetCurrentCategories returns.
    /// </summary>
    public IEnumerable<MetadataCategory> GetBuiltInCategories()
    {
        // Where an entry has no initializer block, it keeps whatever defaults MetadataCategory
        // declares; only the properties named in a block are changed. The entries with IsIncluded
        // set to true are Title, ExternalId, NarrativeReportText, ExhibitReference and
        // ExhibitDescription, and all five also have CanDelete set to false.
        yield return new(
            _StringLocalizer.GetString(LocalizationKey.NodeMetadata_Category_Title_Text),
            MetadataKey.Title)
        {
            IsIncluded = true,
            CanDelete = false
        };

        yield return new(
            _StringLocalizer.GetString(LocalizationKey.NodeMetadata_Category_ExternalId_Text),
            MetadataKey.ExternalId)
        {
            IsIncluded = true,
            CanDelete = false,
            IsFilterable = true,
        };

        yield return new(
            _StringLocalizer.GetString(LocalizationKey.NodeMetadata_Category_NarrativeReportText_Text),
            MetadataKey.NarrativeReportText)
        {
            Editor = EditorType.TextField,
            IsIncluded = true,
            CanDelete = false
        };

        yield return new(
            _StringLocalizer.GetString(LocalizationKey.NodeMetadata_Category_LocationName_Text),
            MetadataKey.LocationName);

        yield return new(
            _StringLocalizer.GetString(LocalizationKey.NodeMetadata_Category_LocationAddress_Text),
            MetadataKey.LocationAddress);

        // Shares the LocationDecimal editor with MapCenter further down.
        yield return new(
            _StringLocalizer.GetString(LocalizationKey.NodeMetadata_Category_LocationLatLong_Text),
            MetadataKey.LocationLatLong)
        {
            Editor = EditorType.LocationDecimal
        };

        // Shown with a DateTime editor, but it is neither editable nor selectable.
        yield return new(
            _StringLocalizer.GetString(LocalizationKey.NodeMetadata_Category_DateTime_Text),
            MetadataKey.DateTime)
        {
            Editor = EditorType.DateTime,
            AllowEditing = false,
            IsSelectable = false
        };

        // Reuses the DateTime_Text label, so this entry and the one above show the same name. This
        // one differs only in having IsFilterable set to false.
        yield return new(
            _StringLocalizer.GetString(LocalizationKey.NodeMetadata_Category_DateTime_Text),
            MetadataKey.DateValue)
        {
            IsFilterable = false
        };

        yield return new(
            _StringLocalizer.GetString(LocalizationKey.NodeMetadata_Category_ExhibitReference_Text),
            MetadataKey.ExhibitReference)
        {
            IsIncluded = true,
            CanDelete = false
        };

        yield return new(
            _StringLocalizer.GetString(LocalizationKey.NodeMetadata_Category_ExhibitDescription_Text),
            MetadataKey.ExhibitDescription)
        {
            IsIncluded = true,
            CanDelete = false
        };

        yield return new(
            _StringLocalizer.GetString(LocalizationKey.NodeMetadata_Category_PersonName_Text),
            MetadataKey.PersonName);

        yield return new(
            _StringLocalizer.GetString(LocalizationKey.NodeMetadata_Category_PersonDescription_Text),
            MetadataKey.PersonDescription);

        yield return new(
            _StringLocalizer.GetString(LocalizationKey.NodeMetadata_Category_PersonAge_Text),
            MetadataKey.PersonAge);

        yield return new(
            _StringLocalizer.GetString(LocalizationKey.NodeMetadata_Category_PersonHeight_Text),
            MetadataKey.PersonHeight);

        yield return new(
            _StringLocalizer.GetString(LocalizationKey.NodeMetadata_Category_PersonGender_Text),
            MetadataKey.PersonGender);

        yield return new(
            _StringLocalizer.GetString(LocalizationKey.NodeMetadata_Category_Activity_Text),
            MetadataKey.Activity);

        yield return new(
            _StringLocalizer.GetString(LocalizationKey.NodeMetadata_Category_Object_Text),
            MetadataKey.Object);

        yield return new(
            _StringLocalizer.GetString(LocalizationKey.NodeMetadata_Category_Type_Text),
            MetadataKey.Type);

        // From here to SourceLocation, every entry except RecordedOnDate has AllowEditing set to
        // false.
        yield return new(
            _StringLocalizer.GetString(LocalizationKey.NodeMetadata_Category_ParentFile_Text),
            MetadataKey.ParentFile)
        {
            AllowEditing = false,
        };

        yield return new(
            _StringLocalizer.GetString(LocalizationKey.NodeMetadata_Category_AgencyId_Text),
            MetadataKey.AgencyId)
        {
            AllowEditing = false
        };

        yield return new(
            _StringLocalizer.GetString(LocalizationKey.NodeMetadata_Category_CaseId_Text),
            MetadataKey.CaseId)
        {
            AllowEditing = false
        };

        yield return new(
            _StringLocalizer.GetString(LocalizationKey.NodeMetadata_Category_EvidenceId_Text),
            MetadataKey.EvidenceId)
        {
            AllowEditing = false
        };

        yield return new(
            _StringLocalizer.GetString(LocalizationKey.NodeMetadata_Category_EvidenceFileId_Text),
            MetadataKey.EvidenceFileId)
        {
            AllowEditing = false
        };

        yield return new(
            _StringLocalizer.GetString(LocalizationKey.NodeMetadata_Category_DownloadedToInvestigateDate_Text),
            MetadataKey.DownloadedToInvestigateDate)
        {
            AllowEditing = false
        };

        yield return new(
            _StringLocalizer.GetString(LocalizationKey.NodeMetadata_Category_UploadedOnDate_Text),
            MetadataKey.UploadedOnDate)
        {
            AllowEditing = false
        };

        yield return new(
            _StringLocalizer.GetString(LocalizationKey.NodeMetadata_Category_RecordedOnDate_Text),
            MetadataKey.RecordedOnDate);

        yield return new(
            _StringLocalizer.GetString(LocalizationKey.NodeMetadata_Category_SourceLocation_Text),
            MetadataKey.SourceLocation)
        {
            AllowEditing = false
        };

        // The only entry that sets CanDelete to false without also setting IsIncluded.
        yield return new(
             _StringLocalizer.GetString(LocalizationKey.NodeMetadata_Category_HasContentWarning_Text),
             MetadataKey.HasContentWarning)
        {
            CanDelete = false
        };

        // This entry and the two that follow use localization keys without the _Text suffix used
        // by the entries above.
        yield return new(
            _StringLocalizer.GetString(LocalizationKey.NodeMetadata_Category_OriginalDateTime),
            MetadataKey.OriginalDateTime)
        {
            AllowEditing = false
        };

        yield return new(
            _StringLocalizer.GetString(LocalizationKey.NodeMetadata_Category_HasUniqueTimestamps),
            MetadataKey.HasUniqueTimestamps)
        {
            AllowEditing = false
        };

        yield return new(
            _StringLocalizer.GetString(LocalizationKey.NodeMetadata_Category_DefaultDisplayKey),
            MetadataKey.DefaultDisplayKey)
        {
            AllowEditing = false
        };

        // Sets AllowEditing to true explicitly and uses the same LocationDecimal editor as
        // LocationLatLong.
        yield return new(
            _StringLocalizer.GetString(LocalizationKey.NodeMetadata_Category_MapCenter),
            MetadataKey.MapCenter)
        {
            AllowEditing = true,
            Editor = EditorType.LocationDecimal
        };

        // MarkerTimestamp and the two subclip entries that follow set only AllowEditing to true.
        yield return new(
            _StringLocalizer.GetString(LocalizationKey.NodeMetadata_Category_MarkerTimestamp),
            MetadataKey.MarkerTimestamp)
        {
            AllowEditing = true,
        };

        yield return new(
            _StringLocalizer.GetString(LocalizationKey.NodeMetadata_Category_SubclipEndTime),
            MetadataKey.SubclipEndTime)
        {
            AllowEditing = true,
        };

        // SubclipStartTime is yielded after SubclipEndTime, so it appears after it in the returned
        // list.
        yield return new(
            _StringLocalizer.GetString(LocalizationKey.NodeMetadata_Category_SubclipStartTime),
            MetadataKey.SubclipStartTime)
        {
            AllowEditing = true,
        };
    }
}
