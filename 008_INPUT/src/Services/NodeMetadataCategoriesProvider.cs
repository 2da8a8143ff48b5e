using INPUT.Interfaces;
using INPUT.Models;
using INPUT.Properties;
using INPUT.ViewModels.Nodes;

namespace INPUT.Services;

public class NodeMetadataCategoriesProvider : INodeMetadataCategoriesProvider
{
    private readonly IFileList _FileList;
    private readonly ILocalizer _StringLocalizer;

    public NodeMetadataCategoriesProvider(
        IFileList fileList,
        ILocalizer stringLocalizer)
    {
        // Each dependency is checked before assignment so a missing registration fails at
        // construction rather than on first use.
        _ = fileList ?? throw new ArgumentNullException(nameof(fileList));
        _FileList = fileList;
        _ = stringLocalizer ?? throw new ArgumentNullException(nameof(stringLocalizer));
        _StringLocalizer = stringLocalizer;
    }

    /// <summary>
    /// Returns the built-in categories in their declared order, followed by node keys not already
    /// covered, in the order first seen across nodes.
    /// </summary>
    public IReadOnlyList<MetadataCategory> GetCurrentCategories()
    {
        // Start with all built-in categories
        var currentCategories = GetBuiltInCategories().ToList();

        // Add any existing metadata keys from nodes that aren't already in our list
        foreach (var existingCategory in GetExistingCategories())
        {
            // Built-ins take precedence over keys found on nodes: a node key equal to a built-in
            // key never adds a second category, so the built-in editing rules stay in force.
            if (!currentCategories.Any(x => x.MetadataKey == existingCategory.MetadataKey))
            {
                currentCategories.Add(existingCategory);
            }
        }

        return currentCategories;
    }

    /// <summary>
    /// Gathers the distinct non-default values stored under one key across all input nodes; nodes
    /// that are not BaseInputNode contribute nothing. An unused key gives an empty list.
    /// </summary>
    public IReadOnlyList<T> GetValuesForCategory<T>(string metadataKey)
    {
        ArgumentNullException.ThrowIfNull(metadataKey);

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
    /// The sequence is lazy and reads the file list each time it is enumerated;
    /// GetCurrentCategories enumerates it exactly once.
    /// </summary>
    private IEnumerable<MetadataCategory> GetExistingCategories()
    {
        return _FileList
            .GetAllInputNodes()
            .OfType<BaseInputNode>()
            .SelectMany(x => x.NodeMetadata)
            .Distinct(new MetadataKeyEqualityComparer())
            .Select(x => new MetadataCategory(x.Key));
    }

    /// <summary>
    /// Each call creates fresh category objects with labels localized at that moment, so callers
    /// changing flags on one result do not affect later calls.
    /// </summary>
    public IEnumerable<MetadataCategory> GetBuiltInCategories()
    {
        // The entries with IsIncluded set and CanDelete cleared are the fields every item is meant
        // to keep; the rest can be removed.
        yield return new(
            _StringLocalizer.GetString(LocalizationKey.NodeMetadata_Category_Title_Text),
            MetadataKeys.Title)
        {
            IsIncluded = true,
            CanDelete = false
        };

        yield return new(
            _StringLocalizer.GetString(LocalizationKey.NodeMetadata_Category_ExternalId_Text),
            MetadataKeys.ExternalId)
        {
            IsIncluded = true,
            CanDelete = false,
            IsFilterable = true,
        };

        yield return new(
            _StringLocalizer.GetString(LocalizationKey.NodeMetadata_Category_NarrativeReportText_Text),
            MetadataKeys.NarrativeReportText)
        {
            Editor = EditorType.TextField,
            IsIncluded = true,
            CanDelete = false
        };

        yield return new(
            _StringLocalizer.GetString(LocalizationKey.NodeMetadata_Category_LocationName_Text),
            MetadataKeys.LocationName);

        yield return new(
            _StringLocalizer.GetString(LocalizationKey.NodeMetadata_Category_LocationAddress_Text),
            MetadataKeys.LocationAddress);

        yield return new(
            _StringLocalizer.GetString(LocalizationKey.NodeMetadata_Category_LocationLatLong_Text),
            MetadataKeys.LocationLatLong)
        {
            Editor = EditorType.LocationDecimal
        };

        // DateTime is shown but can be neither edited nor selected.
        yield return new(
            _StringLocalizer.GetString(LocalizationKey.NodeMetadata_Category_DateTime_Text),
            MetadataKeys.DateTime)
        {
            Editor = EditorType.DateTime,
            AllowEditing = false,
            IsSelectable = false
        };

        // DateValue reuses the DateTime display text, so two entries show the same label and
        // differ only by key and filter flag.
        yield return new(
            _StringLocalizer.GetString(LocalizationKey.NodeMetadata_Category_DateTime_Text),
            MetadataKeys.DateValue)
        {
            IsFilterable = false
        };

        yield return new(
            _StringLocalizer.GetString(LocalizationKey.NodeMetadata_Category_ExhibitReference_Text),
            MetadataKeys.ExhibitReference)
        {
            IsIncluded = true,
            CanDelete = false
        };

        yield return new(
            _StringLocalizer.GetString(LocalizationKey.NodeMetadata_Category_ExhibitDescription_Text),
            MetadataKeys.ExhibitDescription)
        {
            IsIncluded = true,
            CanDelete = false
        };

        yield return new(
            _StringLocalizer.GetString(LocalizationKey.NodeMetadata_Category_PersonName_Text),
            MetadataKeys.PersonName);

        yield return new(
            _StringLocalizer.GetString(LocalizationKey.NodeMetadata_Category_PersonDescription_Text),
            MetadataKeys.PersonDescription);

        yield return new(
            _StringLocalizer.GetString(LocalizationKey.NodeMetadata_Category_PersonAge_Text),
            MetadataKeys.PersonAge);

        yield return new(
            _StringLocalizer.GetString(LocalizationKey.NodeMetadata_Category_PersonHeight_Text),
            MetadataKeys.PersonHeight);

        yield return new(
            _StringLocalizer.GetString(LocalizationKey.NodeMetadata_Category_PersonGender_Text),
            MetadataKeys.PersonGender);

        yield return new(
            _StringLocalizer.GetString(LocalizationKey.NodeMetadata_Category_Activity_Text),
            MetadataKeys.Activity);

        yield return new(
            _StringLocalizer.GetString(LocalizationKey.NodeMetadata_Category_Object_Text),
            MetadataKeys.Object);

        yield return new(
            _StringLocalizer.GetString(LocalizationKey.NodeMetadata_Category_Type_Text),
            MetadataKeys.Type);

        yield return new(
            _StringLocalizer.GetString(LocalizationKey.NodeMetadata_Category_ParentFile_Text),
            MetadataKeys.ParentFile)
        {
            AllowEditing = false,
        };

        yield return new(
            _StringLocalizer.GetString(LocalizationKey.NodeMetadata_Category_AgencyId_Text),
            MetadataKeys.AgencyId)
        {
            AllowEditing = false
        };

        yield return new(
            _StringLocalizer.GetString(LocalizationKey.NodeMetadata_Category_CaseId_Text),
            MetadataKeys.CaseId)
        {
            AllowEditing = false
        };

        yield return new(
            _StringLocalizer.GetString(LocalizationKey.NodeMetadata_Category_EvidenceId_Text),
            MetadataKeys.EvidenceId)
        {
            AllowEditing = false
        };

        yield return new(
            _StringLocalizer.GetString(LocalizationKey.NodeMetadata_Category_EvidenceFileId_Text),
            MetadataKeys.EvidenceFileId)
        {
            AllowEditing = false
        };

        yield return new(
            _StringLocalizer.GetString(LocalizationKey.NodeMetadata_Category_DownloadedToInvestigateDate_Text),
            MetadataKeys.DownloadedToInvestigateDate)
        {
            AllowEditing = false
        };

        yield return new(
            _StringLocalizer.GetString(LocalizationKey.NodeMetadata_Category_UploadedOnDate_Text),
            MetadataKeys.UploadedOnDate)
        {
            AllowEditing = false
        };

        yield return new(
            _StringLocalizer.GetString(LocalizationKey.NodeMetadata_Category_RecordedOnDate_Text),
            MetadataKeys.RecordedOnDate);

        yield return new(
            _StringLocalizer.GetString(LocalizationKey.NodeMetadata_Category_SourceLocation_Text),
            MetadataKeys.SourceLocation)
        {
            AllowEditing = false
        };

        yield return new(
             _StringLocalizer.GetString(LocalizationKey.NodeMetadata_Category_HasContentWarning_Text),
             MetadataKeys.HasContentWarning)
        {
            CanDelete = false
        };

        yield return new(
            _StringLocalizer.GetString(LocalizationKey.NodeMetadata_Category_OriginalDateTime),
            MetadataKeys.OriginalDateTime)
        {
            AllowEditing = false
        };

        yield return new(
            _StringLocalizer.GetString(LocalizationKey.NodeMetadata_Category_HasUniqueTimestamps),
            MetadataKeys.HasUniqueTimestamps)
        {
            AllowEditing = false
        };

        yield return new(
            _StringLocalizer.GetString(LocalizationKey.NodeMetadata_Category_DefaultDisplayKey),
            MetadataKeys.DefaultDisplayKey)
        {
            AllowEditing = false
        };

        // AllowEditing is set explicitly here, matching the later clip-time entries.
        yield return new(
            _StringLocalizer.GetString(LocalizationKey.NodeMetadata_Category_MapCenter),
            MetadataKeys.MapCenter)
        {
            AllowEditing = true,
            Editor = EditorType.LocationDecimal
        };

        yield return new(
            _StringLocalizer.GetString(LocalizationKey.NodeMetadata_Category_MarkerTimestamp),
            MetadataKeys.MarkerTimestamp)
        {
            AllowEditing = true,
        };

        yield return new(
            _StringLocalizer.GetString(LocalizationKey.NodeMetadata_Category_SubclipEndTime),
            MetadataKeys.SubclipEndTime)
        {
            AllowEditing = true,
        };

        yield return new(
            _StringLocalizer.GetString(LocalizationKey.NodeMetadata_Category_SubclipStartTime),
            MetadataKeys.SubclipStartTime)
        {
            AllowEditing = true,
        };
    }
}
