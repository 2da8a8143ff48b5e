/*
 * Names metadata items, most tagged with a localization key that supplies their label. Two hash
 * members share one key and differ only by the extra argument, MD5 or SHA256, and StreamHash
 * passes MD5 with a key of its own. Several members take their keys from the settings and
 * node-metadata sections instead of the interrogate-tab section. The last two members carry no
 * localization attribute, only documentation comments.
 */
using INPUT.Properties;

namespace INPUT.Models;

/// <summary>
/// Values follow declaration order from zero, so inserting a member shifts the numbers of every
/// later member.
/// </summary>
public enum FfmpegMetadataItemType
{
    [Localization.Localization(LocalizationKey.InterrogateTab_FfmpegMetadata_DisplayName_Text)]
    DisplayName,

    [Localization.Localization(LocalizationKey.InterrogateTab_FfmpegMetadata_FileName_Text)]
    FileName,

    [Localization.Localization(LocalizationKey.InterrogateTab_FfmpegMetadata_FileSize_Text)]
    FileSize,

    /// <summary>
    /// The MD5 argument is all that separates this label from FileHashSHA256, which uses the same
    /// key with SHA256.
    /// </summary>
    [Localization.Localization(LocalizationKey.InterrogateTab_FfmpegMetadata_FileHash_Text, "MD5")]
    FileHashMD5,

    [Localization.Localization(LocalizationKey.InterrogateTab_FfmpegMetadata_FileHash_Text, "SHA256")]
    FileHashSHA256,

    [Localization.Localization(LocalizationKey.InterrogateTab_FfmpegMetadata_VideoStream_VideoCodec_Text)]
    VideoCodec,

    [Localization.Localization(LocalizationKey.InterrogateTab_FfmpegMetadata_VideoStream_PixelFormat_Text)]
    PixelFormat,

    [Localization.Localization(LocalizationKey.InterrogateTab_FfmpegMetadata_VideoStream_PixelDimension_Text)]
    PixelDimension,

    [Localization.Localization(LocalizationKey.InterrogateTab_FfmpegMetadata_VideoStream_FrameRate_Text)]
    VideoStreamFrameRate,

    [Localization.Localization(LocalizationKey.InterrogateTab_FfmpegMetadata_VideoStream_AverageFrameRate_Text)]
    VideoStreamAverageFrameRate,

    [Localization.Localization(LocalizationKey.InterrogateTab_FfmpegMetadata_VideoStream_FrameCount_Text)]
    FrameCount,

    [Localization.Localization(LocalizationKey.InterrogateTab_FfmpegMetadata_VideoStream_Duration_Text)]
    Duration,

    [Localization.Localization(LocalizationKey.InterrogateTab_FfmpegMetadata_AudioStream_AudioCodec_Text)]
    AudioCodec,

    [Localization.Localization(LocalizationKey.InterrogateTab_FfmpegMetadata_AudioStream_NumChannels_Text)]
    NumChannels,

    [Localization.Localization(LocalizationKey.InterrogateTab_FfmpegMetadata_AudioStream_BitRate_Text)]
    BitRate,

    [Localization.Localization(LocalizationKey.InterrogateTab_FfmpegMetadata_AudioStream_BitsPerSampleText)]
    BitsPerSample,

    [Localization.Localization(LocalizationKey.InterrogateTab_FfmpegMetadata_AudioStream_SampleFormatText)]
    SampleFormat,

    /// <summary>
    /// Passes MD5 like FileHashMD5, but under a stream-hash key, so the two labels come from
    /// different entries.
    /// </summary>
    [Localization.Localization(LocalizationKey.InterrogateTab_FfmpegMetadata_StreamHash_Text, "MD5")]
    StreamHash,

    [Localization.Localization(LocalizationKey.InterrogateTab_FfmpegMetadata_VideoAudioCodec_Text)]
    VideoAudioCodec,

    [Localization.Localization(LocalizationKey.InterrogateTab_FfmpegMetadata_FormatNotes_Text)]
    FormatNotes,

    /// <summary>
    /// Labelled with the settings key for forcing the input video codec, not an interrogate-tab
    /// key.
    /// </summary>
    [Localization.Localization(LocalizationKey.Settings_FileGroupInputNode_ForceInputVideoCodec_Text)]
    FileFormatDecoder,

    [Localization.Localization(LocalizationKey.Settings_BaseInputNode_FrameRate_Text)]
    FileFrameRate,

    [Localization.Localization(LocalizationKey.Settings_BaseInputNode_StartTime_Text)]
    FileDateTime,

    [Localization.Localization(LocalizationKey.Settings_BaseInputNode_DateTimeOffset_Text)]
    FileDateTimeOffset,

    /// <summary>
    /// LocationName and LocationAddress use node-metadata keys, while Latitude and Longitude use
    /// settings keys.
    /// </summary>
    [Localization.Localization(LocalizationKey.NodeMetadata_Category_LocationName_Text)]
    LocationName,

    [Localization.Localization(LocalizationKey.NodeMetadata_Category_LocationAddress_Text)]
    LocationAddress,

    [Localization.Localization(LocalizationKey.Settings_BaseInputNode_LocationLatitude_Text)]
    Latitude,

    [Localization.Localization(LocalizationKey.Settings_BaseInputNode_LocationLongitude_Text)]
    Longitude,

    /// <summary>
    /// A file metadata entry; its warning is shown as the tooltip.
    /// </summary>
    FileMetaData,

    /// <summary>
    /// A GoPro GPMF telemetry entry; hidden until the index is loaded.
    /// </summary>
    GPMF,
}
