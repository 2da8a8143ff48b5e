/*
 * Audio output choices. Each Description is display text, and each Value is the string used for
 * the choice, which is an encoder name for the codec options.
 */
using INPUT.Common.ComponentModel;
using System.ComponentModel;
using INPUT.Lib.Localization;
using INPUT.Lib.Properties;

namespace INPUT.Lib.NodeData;

public enum TranscodeAudio
{
    [Localization(LocalizationKey.TranscodeAudio_SameAsInput_Text)]
    [Description("Same as input")]
    [Value("copy")]
    SameAsInput = 0,

    /// <summary>
    /// pcm_s16le is signed 16-bit little-endian PCM.
    /// </summary>
    [Localization(LocalizationKey.TranscodeAudio_Uncompressed_Text)]
    [Description("Uncompressed")]
    [Value("pcm_s16le")]
    Uncompressed = 1,

    [Description("aac")]
    [Value("aac")]
    Aac = 2,

    [Description("ac3")]
    [Value("ac3")]
    Ac3 = 3,

    /// <summary>
    /// The Value is the libmp3lame encoder name, not the Description mp3.
    /// </summary>
    [Description("mp3")]
    [Value("libmp3lame")]
    Mp3 = 4,

    [Description("mp2")]
    [Value("mp2")]
    Mp2 = 5,

    [Description("wmav2")]
    [Value("wmav2")]
    Wmav2 = 6,

    [Localization(LocalizationKey.TranscodeAudio_RemoveAudio_Text)]
    [Description("Remove audio")]
    [Value("remove audio")]
    RemoveAudio = 7,
}
