/*
 * Audio format codes; Unknown is 0, the default of any unset field.
 */
namespace INPUT.Lib.CalreroParser;

internal enum CalreroAudioFormat
{
    Unknown = 0x00,
    Adpcm8Kle = 0x01,
}
