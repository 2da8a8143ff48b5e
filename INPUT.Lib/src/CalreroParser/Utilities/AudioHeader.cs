/*
 * Holds sample rate, channel count and bit depth for audio; Codec is only set via the
 * four-argument constructor or an initializer.
 */
using INPUT.Lib.Utilities;

namespace INPUT.Lib.CalreroParser.Utilities;

public record AudioHeader(int SampleRate, int ChannelCount, short BitsPerSample){

    /// <summary>
    /// Defaults to 16000 Hz, mono, 8 bits; Codec stays default.
    /// </summary>
    public AudioHeader() : this(16000, 1, 8){ }

    public AudioHeader(WavFormat format, int sampleRate, int channels = 1, short bitsPerSample = 8) : this(
        sampleRate, channels, bitsPerSample){
        Codec = format;
    }

    public WavFormat Codec{ get; init; }

    public bool IsWav(){
        return Codec is WavFormat.AdpcmMs or WavFormat.MsImaAdpcm or WavFormat.Alaw or WavFormat.Mulaw
            or WavFormat.G726;
    }

}
