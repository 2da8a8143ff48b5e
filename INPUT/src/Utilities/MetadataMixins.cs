/*
 * Turns node metadata into display entries for the editor. GetMetadataList walks the metadata
 * pairs, drops those the filter rejects, and replaces each key with the text from
 * GetLocalizedConstantName. That method finds the NodeMetadataKey_ localization key whose resource
 * text equals the stored key, then maps it to the matching category label. Stored keys that match
 * none pass through unchanged, and the localizer comes from Lib.Locator unless one is passed in.
 */
using INPUT.Lib.NodeData;
using INPUT.Properties;
using INPUT.Views.Interrogate;

namespace INPUT.Utilities;

public static class MetadataMixins
{
    public static List<MetadataEntry> GetMetadataList(this Metadata? metadata, Predicate<string>? keyFilter = null)
    {
        // Without a filter, every key not in Metadata.EditorHiddenKeys is kept. A caller's filter
        // replaces that rule entirely, so hidden keys show unless the filter excludes them too.
        keyFilter ??= static k => Metadata.EditorHiddenKeys.Contains(k) is false;

        var metadataList = new List<MetadataEntry>();

        // Null metadata yields an empty list rather than null, so callers can enumerate the result
        // directly.
        if (metadata is null) return metadataList;

        foreach (var pair in metadata)
        {
            if (keyFilter(pair.Key) is false) continue;

            // No localizer is passed, so each entry resolves ILocalizer from Lib.Locator and scans
            // all LocalizationKey values again.
            var key = MetadataMixins.GetLocalizedConstantName(pair.Key);

            if (key is null) continue;

            // Entries whose display key is empty or whose value is null are dropped; the rest keep
            // the metadata's enumeration order.
            if (string.IsNullOrEmpty(key)) continue;

            if (pair.Value is null) continue;

            metadataList.Add(new MetadataEntry(key, pair.Value));
        }

        return metadataList;
    }

    /// <summary>
    /// This is a two-step lookup: the stored key is matched to a NodeMetadataKey_ enum value by its
    /// resource text, and that value is then mapped to its category label. For example, a value
    /// equal to the text of NodeMetadataKey_OriginUploadedAt returns the text of
    /// NodeMetadata_Category_UploadedOnDate_Text, while an unrecognised custom key comes back as
    /// given.
    /// </summary>
    public static string GetLocalizedConstantName(string value, ILocalizer? stringLocalizer = null)
    {
        // A localizer that is passed in is used as is; otherwise one is resolved on each call. In
        // the search below, the prefix test runs first, so GetString is called only for
        // NodeMetadataKey_ values, and if two of them share a resource text the first in enum
        // order wins.
        stringLocalizer ??= Lib.Locator.GetRequiredService<ILocalizer>();
        // The key whose resource text is the stored metadata key; none found leaves the value as is.
        var key = Enum.GetValues<LocalizationKey>().FirstOrDefault(k => k.ToString().StartsWith("NodeMetadataKey_", StringComparison.Ordinal) && stringLocalizer.GetString(k) == value, (LocalizationKey)(-1));

        // The fallback arm also covers any NodeMetadataKey_ value that has no case here, so such
        // keys also return the stored value unchanged.
        return key switch
        {
            LocalizationKey.NodeMetadataKey_Title => stringLocalizer.GetString(LocalizationKey.NodeMetadata_Category_Title_Text),

            LocalizationKey.NodeMetadataKey_ExternalId => stringLocalizer.GetString(LocalizationKey.NodeMetadata_Category_ExternalId_Text),

            LocalizationKey.NodeMetadataKey_NarrativeReport => stringLocalizer.GetString(LocalizationKey.NodeMetadata_Category_NarrativeReportText_Text),

            LocalizationKey.NodeMetadataKey_LocationName => stringLocalizer.GetString(LocalizationKey.NodeMetadata_Category_LocationName_Text),

            LocalizationKey.NodeMetadataKey_LocationAddress => stringLocalizer.GetString(LocalizationKey.NodeMetadata_Category_LocationAddress_Text),

            LocalizationKey.NodeMetadataKey_LocationLatLong => stringLocalizer.GetString(LocalizationKey.NodeMetadata_Category_LocationLatLong_Text),

            LocalizationKey.NodeMetadataKey_FileDateTime => stringLocalizer.GetString(LocalizationKey.NodeMetadata_Category_FileDateTime_Text),

            LocalizationKey.NodeMetadataKey_PersonName => stringLocalizer.GetString(LocalizationKey.NodeMetadata_Category_PersonName_Text),

            LocalizationKey.NodeMetadataKey_PersonDescription => stringLocalizer.GetString(LocalizationKey.NodeMetadata_Category_PersonDescription_Text),

            LocalizationKey.NodeMetadataKey_PersonAge => stringLocalizer.GetString(LocalizationKey.NodeMetadata_Category_PersonAge_Text),

            LocalizationKey.NodeMetadataKey_PersonHeight => stringLocalizer.GetString(LocalizationKey.NodeMetadata_Category_PersonHeight_Text),

            LocalizationKey.NodeMetadataKey_PersonGender => stringLocalizer.GetString(LocalizationKey.NodeMetadata_Category_PersonGender_Text),

            LocalizationKey.NodeMetadataKey_Activity => stringLocalizer.GetString(LocalizationKey.NodeMetadata_Category_Activity_Text),

            LocalizationKey.NodeMetadataKey_Object => stringLocalizer.GetString(LocalizationKey.NodeMetadata_Category_Object_Text),

            LocalizationKey.NodeMetadataKey_FileType => stringLocalizer.GetString(LocalizationKey.NodeMetadata_Category_Type_Text),

            LocalizationKey.NodeMetadataKey_ParentFile => stringLocalizer.GetString(LocalizationKey.NodeMetadata_Category_ParentFile_Text),

            LocalizationKey.NodeMetadataKey_OriginAgencyId => stringLocalizer.GetString(LocalizationKey.NodeMetadata_Category_AgencyId_Text),

            LocalizationKey.NodeMetadataKey_CaseId => stringLocalizer.GetString(LocalizationKey.NodeMetadata_Category_CaseId_Text),

            LocalizationKey.NodeMetadataKey_EvidenceId => stringLocalizer.GetString(LocalizationKey.NodeMetadata_Category_EvidenceId_Text),

            LocalizationKey.NodeMetadataKey_OriginFileId => stringLocalizer.GetString(LocalizationKey.NodeMetadata_Category_EvidenceFileId_Text),

            LocalizationKey.NodeMetadataKey_OriginCreatedAt => stringLocalizer.GetString(LocalizationKey.NodeMetadata_Category_RecordedOnDate_Text),

            LocalizationKey.NodeMetadataKey_OriginUploadedAt => stringLocalizer.GetString(LocalizationKey.NodeMetadata_Category_UploadedOnDate_Text),

            LocalizationKey.NodeMetadataKey_SourceImportedAt => stringLocalizer.GetString(LocalizationKey.NodeMetadata_Category_DownloadedToInvestigateDate_Text),

            LocalizationKey.NodeMetadataKey_OriginFileUrl => stringLocalizer.GetString(LocalizationKey.NodeMetadata_Category_SourceLocation_Text),

            LocalizationKey.NodeMetadataKey_HasContentWarning => stringLocalizer.GetString(LocalizationKey.NodeMetadata_Category_HasContentWarning_Text),

            LocalizationKey.NodeMetadataKey_ExhibitNumber => stringLocalizer.GetString(LocalizationKey.NodeMetadata_Category_ExhibitReference_Text),

            LocalizationKey.NodeMetadataKey_ExhibitDescription => stringLocalizer.GetString(LocalizationKey.NodeMetadata_Category_ExhibitDescription_Text),

            LocalizationKey.NodeMetadataKey_MarkerTimestamp => stringLocalizer.GetString(LocalizationKey.NodeMetadata_Category_MarkerTimestamp),

            LocalizationKey.NodeMetadataKey_ClipStartTime => stringLocalizer.GetString(LocalizationKey.NodeMetadata_Category_SubclipStartTime),

            LocalizationKey.NodeMetadataKey_ClipEndTime => stringLocalizer.GetString(LocalizationKey.NodeMetadata_Category_SubclipEndTime),

            _ => value
        };
    }
}
