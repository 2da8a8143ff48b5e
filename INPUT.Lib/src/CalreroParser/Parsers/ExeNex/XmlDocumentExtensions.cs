using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Xml.XPath;
using CommunityToolkit.Diagnostics;

namespace INPUT.Lib.CalreroParser.Parsers.ExeNex;

/// <summary>
/// Extension helpers that read channel descriptions and camera names out of the metadata XML
/// shipped with NEX exports.
/// </summary>
internal static class XmlDocumentExtensions
{
    private const string AudioData = "AUDIODATA";
    private const string VideoData = "VIDEODATA";
    private const string AudioChannel = "AudioChannel";
    private const string AnalogCamera = "AnalogCamera";
    private const string IpCamera = "IPCamera";
    
    /// <summary>
    /// Selects all channel descriptions from the XML document that have a valid key integer.
    /// </summary>
    /// <param name="document">The XML document to parse.</param>
    /// <returns>An enumerable of <see cref="ChannelDescription"/> objects representing the channel descriptions.
    /// </returns>
    public static IEnumerable<ChannelDescription> ChannelDescriptions(this XDocument document) =>
        document
            .XPathSelectElements("//AvChannelDescriptions/item[./key/int]")
            .Select(x => (ChannelDescription)x!);

    /// <summary>
    /// Selects all common names from the XML document's device information.
    /// </summary>
    /// <param name="document">The XML document to parse.</param>
    /// <returns>An enumerable of <see cref="CommonName"/> objects representing the common names of the
    /// device.</returns>
    public static IEnumerable<CommonName> CommonNames(this XDocument document) =>
        document
            .XPathSelectElements("//FileInformation/DeviceInfo/CommonNames/CommonName")
            .Select(x => (CommonName)x!);

    /// <summary>
    /// Selects the AV channel content from the XML document.
    /// </summary>
    /// <param name="document">The XML document to parse.</param>
    /// <returns>An enumerable of <see cref="AVChannelContent"/> objects representing the AV channel
    /// content.</returns>
    public static IEnumerable<AVChannelContent> AVChannelContent(this XDocument document) =>
        document
            .XPathSelectElements("//ChannelInfo/item/value/ArrayOfAVChannelContent/AVChannelContent")
            .Select(x => (AVChannelContent)x!);

    /// <summary>
    /// Gets the name of an NEX camera based on the channel type and index.
    /// </summary>
    /// <param name="channel">The AVChannelDescription representing the channel.</param>
    /// <param name="meta">The XML document containing the meta information.</param>
    /// <param name="audioChannelCount">A reference to the audio channel count. This method will increment it if necessary</param>
    /// <returns>The name of the NEX camera, or null if it cannot be determined.</returns>
    public static string? GetNexCameraName(
        this ChannelDescription channel,
        XDocument meta,
        ref int audioChannelCount)
    {
        // Guard throws before any XPath query runs when meta is null.
        Guard.IsNotNull(meta, nameof(meta));

        // Only names whose Index text equals the channel id are candidates; the cast to nullable
        // makes FirstOrDefault below yield null rather than a default struct when nothing matches.
        var nameOfDevice = CommonNames(meta)
            .Where(x => x.Index == $"{channel.Id}")
            .Select(x => (CommonName?)x)
            .ToList();
        
        // ChannelType is upper-cased before matching, so the switch is case-insensitive; a null or
        // unrecognised type yields no name.
        var cameraName = channel.ChannelType?.ToUpperInvariant() switch
        {
            AudioData => nameOfDevice
                             .FirstOrDefault(x =>
                                 string.Equals(x?.Type, AudioData, StringComparison.OrdinalIgnoreCase))
                         ?? CommonNames(meta)
                             .Where(x => string.Equals(x.Type, AudioChannel, StringComparison.OrdinalIgnoreCase))
                             .Skip(audioChannelCount++)
                             .FirstOrDefault(),
            VideoData => nameOfDevice
                .FirstOrDefault(x =>
                    string.Equals(x?.Type, AnalogCamera, StringComparison.OrdinalIgnoreCase) 
                    || string.Equals(x?.Type, IpCamera, StringComparison.OrdinalIgnoreCase)),
            _ => default(CommonName?)
        };

        // Returns null both when no name matched and when the matched entry itself carries no
        // name.
        return cameraName is not { } name ? null : name.Name;
    }
}
