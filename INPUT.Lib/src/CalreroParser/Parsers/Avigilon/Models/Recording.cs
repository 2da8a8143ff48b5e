/*
 * Reads a "recd" atom whose body, after a 4-byte prefix, is a protocol buffer message, and exposes
 * its recording name, start time, devices and per-device channel descriptions. Parse copies the
 * atom body into memory and deserializes it into the nested Recd contract, stored on a copy of the
 * record as Payload. Every public property is computed from Payload on each access, so an unparsed
 * instance yields nulls and empty sequences. Channels turns each ProtoDevice into an audio, JPEG
 * 2000, H.264, HEVC or subchannel-set description and stamps it with the device id and a time
 * base.
 */
using INPUT.Lib.Extensions;
using INPUT.Lib.Models;
using INPUT.Lib.CalreroParser.Mpeg4;
using INPUT.Lib.CalreroParser.Parsers.Avigilon.Channels;
using ProtoBuf;
using System.Text;
using System.Xml.Linq;

namespace INPUT.Lib.CalreroParser.Parsers.Avigilon.Models;

public record Recording : AtomBase<Recording>
{
    public Recording(XElement? reference = null) : base(reference)
    {
    }

    // The wrapping "recd" atom surrounds a large protocol buffer with recording meta data
    public override ReadOnlyMemory<byte> FourCc => @"recd"u8.ToArray();

    Recd? Payload { get; init; }

    /// <summary>
    /// Returns this unchanged when Length is unknown. Length counts the 8 header bytes, so at least
    /// 12 are needed for the 4-byte prefix. For example, a length of 100 leaves 92 body bytes, read
    /// in one chunk, and the last 88 are deserialized.
    /// </summary>
    protected override Recording Parse(BigEndianReader reader)
    {
        if (Length is not { } length)
            return this;
        if (length < 12 || length - 8 > int.MaxValue)
            throw new InvalidDataException($"Invalid {nameof(Recording)} atom length {length}.");
        var remaining = (int)(length - 8);
        using var content = new MemoryStream();
        // The buffer never exceeds 81920 bytes, so large atoms are copied in several reads rather
        // than one body-sized allocation.
        var chunk = new byte[Math.Min(remaining, 81920)];
        while (remaining > 0)
        {
            var read = reader.Read(chunk.AsSpan(0, Math.Min(remaining, chunk.Length)));
            // A read of zero or less ends the copy early, and the length check below then decides
            // whether enough bytes arrived.
            if (read <= 0)
                break;
            content.Write(chunk, 0, read);
            remaining -= read;
        }
        if (content.Length < 4)
            throw new InvalidDataException($"Truncated {nameof(Recording)} atom.");
        // GetBuffer avoids a copy, but its array can be longer than the written data, so the span
        // is cut to content.Length.
        var data = content.GetBuffer().AsSpan(0, (int)content.Length);
        return this with { Payload = Serializer.Deserialize<Recd>(data[4..]) };
    }

    public string? Name => Payload?.Name;
    
    public DateTime? StartTime => Payload?.Timestamp;

    /// <summary>
    /// Device order is kept. Audio details win over video. JPEG 2000 gets its own channel carrying
    /// only rotation. Everything else defers to Video.Channel. A device without details or a usable
    /// video description throws NotSupportedException, but only when the sequence is enumerated.
    /// For a TimeScale of 90000 the time base is 1/180000.
    /// </summary>
    public IEnumerable<AveChannelBase> Channels
        => Payload?.Devices?
            .Select(device =>
            {
                var channel = device.Details switch
                {
                    { } details => details.Audio switch
                    {
                        { Channel: var audioChannel } => audioChannel,
                        null => details.Codec switch
                        {
                            AveCodec.Jpeg2000 when details.Video is{} video => new AveJpeg2000()
                            {
                                Rotation = video.Rotation,
                            },
                            _ => details.Video?.Channel ?? throw new NotSupportedException()
                        }
                    },
                    _ => throw new NotSupportedException()
                };
                return channel with
                {
                    Id = device.Id,
                    // Not quite sure wy there's a factor 2 required here...
                    TimeBase = new(decimal.One, device.TimeScale * 2),
                };
            }) ?? [];

    public IReadOnlyList<IDevice> Devices => Payload?.Devices ?? [];

    /// <summary>
    /// Builds the same "Recording { ... }" shape as a compiler-generated record ToString, using the
    /// overridden PrintMembers below.
    /// </summary>
    public override string ToString()
    {
        var sb = new StringBuilder();
        sb.Append(nameof(Recording));
        sb.Append(" { ");
        if (PrintMembers(sb))
            sb.Append(' ');
        sb.Append('}');
        return sb.ToString();
    }

    /// <summary>
    /// Base members come first, with a separator only if the base wrote anything. This always
    /// returns true because the four members below are always written.
    /// </summary>
    protected override bool PrintMembers(StringBuilder builder)
    {
        if (base.PrintMembers(builder))
            builder.Append(", ");
        builder.Append(nameof(Name)).Append(" = ").Append(Name);
        builder.Append(", ").Append(nameof(StartTime)).Append(" = ").Append(StartTime.ToString());
        builder.Append(", ").Append(nameof(Channels)).Append(" = ").Append(Channels);
        builder.Append(", ").Append(nameof(Devices)).Append(" = ").Append(Devices);
        return true;
    }

    /// <summary>
    /// Values follow declaration order from 0, matching the integers in the protobuf Codec field.
    /// An absent field reads as Unknown.
    /// </summary>
    enum AveCodec
        {
            Unknown = 0,
            Jpeg2000,
            H26x,
            Audio,
        }
    
    [ProtoContract]
    record Recd
    {
        [property: ProtoMember(2)]
        public string? Name { get; init; }
            
        [property: ProtoMember(3)]
        public long? RawTimestamp { get; init; }
        
        public DateTime? Timestamp => RawTimestamp?.ToAvigilonDateTime();

        [property: ProtoMember(11)]
        public ProtoDevice[]? Devices { get; init; }
    }
    
    [ProtoContract]
    record ProtoDevice : IDevice
    {
        [property: ProtoMember(1)]
        public int Id { get; init; }
            
        [property: ProtoMember(2)]
        public string? Name { get; init; }

        [property: ProtoMember(6)]
        public long TimeScale { get; init; }

        [property: ProtoMember(9)]
        public DeviceDetails? Details { get; init; }

        /// <summary>
        /// True only when the video details carry a channel set containing at least one subchannel.
        /// </summary>
        public bool HasSubchannels => Details?.Video?.ChannelSet?.Channels is { Length: > 0 };
    }
    
    [ProtoContract] record DeviceDetails
    {
        [property: ProtoMember(1)]
        public AveCodec Codec { get; init; }

        [property: ProtoMember(100)]
        public Video? Video { get; init; }
        
        [property: ProtoMember(101)]
        public Audio? Audio { get; init; }
    }

    [ProtoContract] record Video
    {
        [property: ProtoMember(18)]
        public int? RawRotation { get; init; }

        /// <summary>
        /// Null stays null. Otherwise each raw step is a quarter turn, so a raw value of 3 gives
        /// 270 degrees.
        /// </summary>
        public double? Rotation => RawRotation * 90.0;

        [ProtoMember(106)] Recording.H264StreamParameters? H264Parameters { get; init; }
        [ProtoMember(108)] public ChannelSet? ChannelSet { get; init; }
        [ProtoMember(109)] Recording.HevcStreamParameters? HevcParameters { get; init; }

        /// <summary>
        /// Chooses the first match in order: a subchannel set, then complete H.264 parameters (SPS
        /// and PPS), then complete HEVC parameters (VPS, SPS and PPS). Anything else throws. The
        /// second switch copies this video's rotation onto any AveVideoChannel result.
        /// </summary>
        public AveChannelBase Channel => this switch
        {
            { ChannelSet: { Channels: { } subChannels } } => (AveChannelBase)new AveChannelSet()
            {
                // Each subchannel id is shifted left 16 bits, so id 2 becomes 131072. Subchannels
                // without complete H.264 or HEVC parameters map to null and are dropped by OfType,
                // so the list can be shorter than the source array.
                Subchannels = subChannels
                    .Select(sc => sc switch
                        {
                            { Parameters: { Parameters: { Sps: { } h264Sps, Pps: { } h264Pps }} } =>
                                new AveH264(h264Sps, h264Pps)
                                {
                                    Id = sc.Id << 16,
                                    Rotation = Rotation,
                                },
                            { Parameters: {HevcParameters: { Vps: {} hevcVps, Sps: {} hevcSps, Pps: {} hevcPps }} } =>
                                new AveHevc(hevcVps, hevcSps, hevcPps)
                                {
                                    Id = sc.Id << 16,
                                    Rotation = Rotation,
                                },
                            _ => (AveChannelBase)null!
                        })
                    .OfType<AveChannelBase>()
                    .ToList()
            },
            {H264Parameters: { Sps: { } h264Sps, Pps: { } h264Pps }} => new AveH264(h264Sps, h264Pps),
            {HevcParameters: { Vps: { } hevcVps, Sps: { } hevcSps, Pps: { } hevcPps }} =>
                new AveHevc(hevcVps, hevcSps, hevcPps),
            _ => throw new NotSupportedException()
        } switch
        { 
            AveVideoChannel avVideoChannel => avVideoChannel with { Rotation = Rotation }, 
            { } channel => channel
        };

    }

    [ProtoContract] record ChannelSet
    {
        [ProtoMember(1)]
        public Subchannel[]? Channels { get; init; }
    }

    [ProtoContract] record Subchannel
    {
        [ProtoMember(1)]
        public int Id { get; init; }
        [ProtoMember(2)]
        public ChannelParameters? Parameters { get; init; }
    }

    [ProtoContract] record ChannelParameters
    {
        [property: ProtoMember(16)]
        public int Width { get; init; }
        [property: ProtoMember(17)]
        public int Height { get; init; }
        [ProtoMember(106)] 
        public Recording.H264StreamParameters? Parameters { get; init; }
        [ProtoMember(109)] 
        public Recording.HevcStreamParameters? HevcParameters { get; init; }
    }

    [ProtoContract] record H264StreamParameters
    {
        [ProtoMember(1)] public virtual string? Sps { get; init; }
        [ProtoMember(2)] public virtual string? Pps { get; init; }
        
        [ProtoMember(109)]
        public HevcStreamParameters? HevcParameters { get; init; }
    }

    [ProtoContract] record HevcStreamParameters
    {
        [ProtoMember(1)] public string? Vps { get; init; }
        [ProtoMember(2)] public string? Sps { get; init; }
        [ProtoMember(3)] public string? Pps { get; init; }
        
    }

    [ProtoContract] record Audio
    {
        [property: ProtoMember(3)] public int SampleRate { get; init; }
        [property: ProtoMember(5)] public int ChannelCount { get; init; }
        [property: ProtoMember(6)] public int BitsPerSample { get; init; }

        /// <summary>
        /// Builds a new AveAudioChannel from the three decoded fields on every access. Fields
        /// missing from the message arrive as 0.
        /// </summary>
        public AveAudioChannel Channel => new(
            SampleRate: SampleRate,
            ChannelCount: ChannelCount,
            BitsPerSample: BitsPerSample
        );
    }

    /// <summary>
    /// Read-only view of a decoded device, exposed through Devices without revealing the protobuf
    /// contract types.
    /// </summary>
    public interface IDevice
    {
        int Id { get; }
        string? Name { get; }
        bool HasSubchannels { get; }
    }
}
