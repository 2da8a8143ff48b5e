/*
 * Reads a .scp file as XML and collects the offline sources, cameras, microphones and device
 * mappings it describes. When CouldBeXml rejects the stream, the recorder element is absent, or
 * XmlException is thrown, an empty ProjectFile is returned, and its lists default to empty rather
 * than null, so callers can count and enumerate them directly. Other exceptions, such as I/O
 * errors, are not caught.
 */
using INPUT.Lib.Utilities;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using System.Xml.XPath;


namespace INPUT.Lib.CalreroParser.Parsers.Blk.Models
{
    // Calrero Project Files are .scp, same as the blocks, but the XML content is what we are looking for
    // This class allows us to load those .scp files and identify "Offline Sources", "Cameras" and "Microphones"

    public record ProjectFile()
    {
        public IReadOnlyList<OfflineSourceInfo> OfflineSources { get; init; } = [];

        public IReadOnlyList<OfflineCameraInfo> Cameras { get; init; } = [];

        public IReadOnlyList<OfflineMicrophoneInfo> Microphones { get; init; } = [];

        public IReadOnlyList<DeviceMapping> DeviceMappings { get; init; } = [];

        public static ProjectFile Load(FileInfo file)
        {
            try
            {
                using var stream = file.OpenRead();
                if (!CustomParserHelpers.CouldBeXml(stream))
                    return new ProjectFile();

                // CouldBeXml may have advanced the stream, so rewinding lets XDocument parse from
                // the first byte.
                stream.Position = 0;
                var xml = XDocument.Load(stream);

                // The leading // matches anywhere in the document, and only the first
                // OfflineRecorderInfo found is used.
                var element = xml.XPathSelectElement("//SystemInformation/Recorders/OfflineRecorderInfo");
                if (element == null)
                    return new ProjectFile();

                // Device mappings are searched from the document root, not under the recorder
                // element. A missing DeviceA or DeviceB child gives null, which BlkParser skips
                // when building pairings.
                return new ProjectFile
                {
                    OfflineSources = element.XPathSelectElements("./OfflineSources/OfflineSourceInfo").Select(x => (OfflineSourceInfo)x).ToList(),
                    Cameras = element.XPathSelectElements("./Cameras/OfflineCameraInfo").Select(x => (OfflineCameraInfo)x).ToList(),
                    Microphones = element.XPathSelectElements("./Microphones/OfflineMicrophoneInfo").Select(x => (OfflineMicrophoneInfo)x).ToList(),
                    DeviceMappings = xml.XPathSelectElements("//SystemInformation/DeviceMappings/DeviceMappingInfo")
                        .Select(x => new DeviceMapping
                        {
                            DeviceA = x.Element("DeviceA")?.Value,
                            DeviceB = x.Element("DeviceB")?.Value
                        })
                        .ToList()
                };
            }
            catch (XmlException)
            {
                /* Invalid xml file, not a project file */
                return new ProjectFile();
            }

        }
    }
}
