using System;
using System.Xml.Linq;

namespace INPUT.Lib.CalreroParser.Parsers.Blk.Models
{
    /// <summary>
    /// This class is derived from Wireshack, this is the stuff we want from the project to better identify offline source
    /// <ProjectRoot>
    ///    <SystemInformation>
    ///       <Recorders>
    ///          <OfflineRecorderInfo>
    ///             <OfflineSources>
    ///                <OfflineSourceInfo>
    ///                   <SourceId>28be7000-c55f-4d19-9de0-e268d4aa0e38</SourceId>
    ///                   <Type>Camera</Type>
    ///                   <RecordInfoId>4d23433c-cace-4963-ac66-6e9265a8c330</RecordInfoId>
    ///                   <DeviceId>4cf542c2-e095-4356-84ed-045b9a2e8c66</DeviceId>
    ///                   <FfmpegDecodingParameters>-vendor pana -use_wallclock_as_timestamps 1  -f ntx_pana_hd -i </FfmpegDecodingParameters>
    ///                   <PreconditioningParameters />
    ///                   <TransmitterFilePath />
    ///                </OfflineSourceInfo>
    ///             </OfflineSources>
    ///             <Cameras>
    ///                <OfflineCameraInfo>
    ///                   <SourceId>28be7000-c55f-4d19-9de0-e268d4aa0e38</SourceId>
    ///                   <Name>10003</Name>
    ///                   <MACAddress />
    ///                   <DeviceId>4cf542c2-e095-4356-84ed-045b9a2e8c66</DeviceId>
    ///                   <IsVisible>true</IsVisible>
    ///                   <IsValid>true</IsValid>
    ///                </OfflineCameraInfo>
    ///             </Cameras>
    ///             <Microphones>
    ///                <OfflineMicrophoneInfo>
    ///                   <SourceId>c8fe0bef-50dc-4939-8ded-ad73e2d7ea9b</SourceId>
    ///                   <Name>Microphone32</Name>
    ///                   <MACAddress />
    ///                   <DeviceId>f64b30bd-7753-4058-a7c6-9e2ae065712f</DeviceId>
    ///                   <SourceDescription><![CDATA[Audio Camera Location]]></SourceDescription>
    ///                   <IsVisible>true</IsVisible>
    ///                   <IsValid>true</IsValid>
    ///                </OfflineMicrophoneInfo>
    ///             </Microphones>
    ///          </OfflineRecorderInfo>
    ///       </Recorders>
    ///    </SystemInformation>
    /// </ProjectRoot>
    /// </summary>
    public record OfflineCameraInfo
    {
        public string? SourceId { get; init; }

        /// <summary>
        /// Matched case-insensitively against a segment's ChannelName in BlkParser, so it must
        /// equal the block's channel name for the block to be labelled.
        /// </summary>
        public string? Name { get; init; }

        /// <summary>
        /// Becomes the recording name, normalized first when it parses as a GUID.
        /// </summary>
        public string? DeviceId { get; init; }


        /// <summary>
        /// Reads only direct children with these exact, case-sensitive names. A missing child gives
        /// null rather than an empty string, and BlkParser skips cameras whose Name or DeviceId is
        /// blank. Other children, such as MACAddress or IsVisible, are ignored.
        /// </summary>
        public static implicit operator OfflineCameraInfo(XElement element)
        {
            return new OfflineCameraInfo
            {
                SourceId = element.Element("SourceId")?.Value,
                Name = element.Element("Name")?.Value,
                DeviceId = element.Element("DeviceId")?.Value
            };
        }

    }
}
