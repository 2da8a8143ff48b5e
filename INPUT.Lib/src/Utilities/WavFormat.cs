/*
 * WAV format tags stored as ushort; MsImaAdpcm is written in decimal, equal to 0x0011.
 */
namespace INPUT.Lib.Utilities;

public enum WavFormat : ushort
{
    Pcm = 0x0001,
    AdpcmMs = 0x0002,
    Alaw = 0x0006,
    Mulaw = 0x0007,
    MsImaAdpcm = 17,
    G726 = 0x0045,
    Mpeg = 0x0050,
    Speex = 0xA109,
    ExtensiblePCM = 0xFFFE
}
