/*
 * Holds fixed string keys for metadata entries, so callers share one spelling. Because they are
 * const, each value is compiled into every assembly that references it, so changing one means
 * rebuilding those assemblies. Fifteen keys, EndNodeId through LaooWorkingDirectory, repeat the
 * exact string of an earlier key, so each such pair compares equal and the two names are
 * interchangeable wherever keys are compared.
 */
namespace INPUT.Lib.Extensions;

public static class MetadataKey
{
    public const string Title = "12CEAC64-75CD-4004-818F-E19D0387C6C0";
    public const string NarrativeReportText = "760DF3A7-9ABD-4951-A15A-9EE1ECE428E1";
    public const string DefaultDisplayKey = "59857544-7A1C-4501-A9ED-4A5D24CE9EED";
    public const string LocationName = "5AA97C38-A330-4165-AA66-DF52D2A3B5B9";
    public const string LocationAddress = "6CD2912E-13C4-437F-AFED-6A6178EC5F0F";
    public const string LocationLatLong = "225C4746-A648-443F-AFE2-6772AF009E03";
    public const string OriginalDateTime = "22E2CDCA-56DA-426D-A832-2E33D156D31C";
    public const string FileDateTime = "40E99B76-C8D9-4C06-BE3E-03F80E44FA2A";
    public const string DateTimeOffsetMilliseconds = "8ACFC384-ECF9-4DFB-BC38-366C6F2B0A96";
    public const string HasUniqueTimestamps = "9A7B8920-8480-4236-B6EB-8D344C29100B";
    public const string PersonName = "1D5EF253-34E7-40B5-8C34-F8D0522568F6";
    public const string PersonDescription = "39A09DFD-BCD1-4EB9-98CE-006242962AD9";
    public const string PersonAge = "E42B00F9-88FD-4A4B-A2F2-76F2B82BACDA";
    public const string PersonHeight = "609DF2A6-9C01-4C99-A679-6ED2B69E6787";
    public const string PersonGender = "68F5CD06-CAD0-453E-9980-2D9EB48E5275";
    public const string Activity = "763397AC-4E48-4E46-8595-1A3D85957C83";
    public const string Object = "6F212EDD-B046-4C6B-890D-587604AA19B9";
    public const string Type = "BFA648B4-AEDF-471B-A858-4735987516F9";
    public const string ParentFile = "F4BA5976-3D13-4C83-A0D2-3A8C22A5D09";
    public const string AgencyId = "0352cc4f-ae0d-4215-9f24-73091b992a99";
    public const string CaseId = "7ab17728-b3e3-4b44-bb81-1b8b98fecd99";
    public const string EvidenceId = "a2b2e0e7-6cf0-4b83-b8d0-954e05e952b1";
    public const string EvidenceFileId = "64e91974-b5c0-4afa-b33c-4017e26105a0";
    public const string RecordedOnDate = "82567857-69dc-4284-b656-07cebe062886";
    public const string UploadedOnDate = "dbf718b1-f82a-45f3-8697-75485909b8dc]";
    public const string DownloadedToInvestigateDate = "a9cb4159-2849-4eef-9006-100f75cda285";
    public const string SourceLocation = "28d0cddc-2c7c-4ed1-951d-a4f4f9af8fc7";
    public const string HasContentWarning = "3EF4257D-0578-4396-9E60-91A3BD34F426";
    public const string ExhibitReference = "ec408499-23e6-489c-864c-5ae89878bb12";
    public const string DefaultNarrativeReportKey = "4F1F471B-1DE6-4B14-8373-FE76D8E3234F";
    public const string ExhibitDescription = "A85B2DA7-DBC1-4828-BBD3-40B3F86B8EB4";
    public const string ExternalId = "C667FE4E-CCD4-4B2B-B872-F3F62310707F";
    public const string MapCenter = "CCB27298-0B34-4A8D-8321-E3DAE506604A";
    public const string SubclipStartTime = "4E64799F-901C-40DA-918A-DD8F1B0655FE";
    public const string SubclipEndTime = "52F1AB52-85B5-49E6-90DB-B6CE6F303D1B";
    public const string MarkerTimestamp = "83D0A470-510C-4A2B-AAF1-6CE121DC2660";
    /// <summary>
    /// Same string as DefaultDisplayKey, so the two keys compare equal.
    /// </summary>
    public const string EndNodeId = "59857544-7A1C-4501-A9ED-4A5D24CE9EED";
    /// <summary>
    /// Same string as DefaultNarrativeReportKey, so the two keys compare equal.
    /// </summary>
    public const string EndNodeName = "4F1F471B-1DE6-4B14-8373-FE76D8E3234F";
    /// <summary>
    /// Same string as DateTimeOffsetMilliseconds, so the two keys compare equal.
    /// </summary>
    public const string EndNodeType = "8ACFC384-ECF9-4DFB-BC38-366C6F2B0A96";
    /// <summary>
    /// Same string as HasUniqueTimestamps, so the two keys compare equal.
    /// </summary>
    public const string IsSynthetic = "9A7B8920-8480-4236-B6EB-8D344C29100B";
    /// <summary>
    /// Same string as OriginalDateTime, so the two keys compare equal.
    /// </summary>
    public const string ConcatId = "22E2CDCA-56DA-426D-A832-2E33D156D31C";
    /// <summary>
    /// Same string as FileDateTime, so the two keys compare equal.
    /// </summary>
    public const string ConcatInputIndex = "40E99B76-C8D9-4C06-BE3E-03F80E44FA2A";
    /// <summary>
    /// Same string as EvidenceFileId, so the two keys compare equal.
    /// </summary>
    public const string CompositeId = "64e91974-b5c0-4afa-b33c-4017e26105a0";
    /// <summary>
    /// Same string as CaseId, so the two keys compare equal.
    /// </summary>
    public const string CompositeSlot = "7ab17728-b3e3-4b44-bb81-1b8b98fecd99";
    /// <summary>
    /// Same string as AgencyId, so the two keys compare equal.
    /// </summary>
    public const string CompositeSlotName = "0352cc4f-ae0d-4215-9f24-73091b992a99";
    /// <summary>
    /// Same string as LocationAddress, so the two keys compare equal.
    /// </summary>
    public const string RelativeElapsedSeconds = "6CD2912E-13C4-437F-AFED-6A6178EC5F0F";
    /// <summary>
    /// Same string as LocationLatLong, so the two keys compare equal.
    /// </summary>
    public const string AddedSpatialReportTime = "225C4746-A648-443F-AFE2-6772AF009E03";
    /// <summary>
    /// Same string as LocationName, so the two keys compare equal.
    /// </summary>
    public const string AddedTemporalReportTime = "5AA97C38-A330-4165-AA66-DF52D2A3B5B9";
    /// <summary>
    /// Same string as ExhibitDescription, so the two keys compare equal.
    /// </summary>
    public const string Addr = "A85B2DA7-DBC1-4828-BBD3-40B3F86B8EB4";
    /// <summary>
    /// Same string as ExhibitReference, so the two keys compare equal.
    /// </summary>
    public const string CueID = "ec408499-23e6-489c-864c-5ae89878bb12";
    /// <summary>
    /// Same string as MapCenter, so the two keys compare equal.
    /// </summary>
    public const string LaooWorkingDirectory = "CCB27298-0B34-4A8D-8321-E3DAE506604A";
    public const string Comments = "82D85E13-A0A9-48C7-A08B-98571AB12509";
    public const string Location = "F7C63640-67D9-4CA0-9896-1AB4C3E3F387";
    public const string Date = "8EA6B225-D4C7-4891-B589-294BDA38CD9F";
    public const string Time = "E3CF9B80-8EA7-405E-91F3-297BDF3BD69A";
    public const string DateTime = "F37AB1A6-40E2-40BA-966D-37CCEDB3BCD6";
    public const string DateValue = "9442B27C-F0CC-4699-B99B-210E50106711";
    public const string NorderioId = "E3714F5A-738C-467E-A0E1-20F19C64823B";
}
