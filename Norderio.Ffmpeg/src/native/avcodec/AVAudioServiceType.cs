/*
 * Audio service types matching the unsigned native enum, numbered 0 to 8.
 */
namespace Norderio.Ffmpeg.native.avcodec;

[NativeTypeName("unsigned int")]
internal enum AVAudioServiceType : uint
{
    AV_AUDIO_SERVICE_TYPE_MAIN = 0,
    AV_AUDIO_SERVICE_TYPE_EFFECTS = 1,
    AV_AUDIO_SERVICE_TYPE_VISUALLY_IMPAIRED = 2,
    AV_AUDIO_SERVICE_TYPE_HEARING_IMPAIRED = 3,
    AV_AUDIO_SERVICE_TYPE_DIALOGUE = 4,
    AV_AUDIO_SERVICE_TYPE_COMMENTARY = 5,
    AV_AUDIO_SERVICE_TYPE_EMERGENCY = 6,
    AV_AUDIO_SERVICE_TYPE_VOICE_OVER = 7,
    AV_AUDIO_SERVICE_TYPE_KARAOKE = 8,
    /// <summary>
    /// NB is 9, the count of the members before it, which makes it a bound rather than a service
    /// type.
    /// </summary>
    AV_AUDIO_SERVICE_TYPE_NB = 9,
}
