/*
 * Input record for one media file that File turns into a report entry. The file type, GPS data,
 * media time and creation time are all captured once at construction.
 */
using System.Diagnostics.CodeAnalysis;

using INPUT.Lib.Cellebrite.Enumerations;
using INPUT.Lib.Extensions;

namespace INPUT.Lib.Cellebrite;

[SuppressMessage("Minor Code Smell", "S1133:Deprecated code should be removed", Justification = "Need to keeps this inted by Cellebrite, Don't ask why")]
internal class UFDRData
{
    public UFDRData(FileInfo fileInfo, GPSData? gpsData, DateTimeOffset? mediaFileTime)
    {
        FileInfo = fileInfo;
        // Any extension not recognised as an image is classed as video.
        FileType = fileInfo.Extension.IsImageExtension() ? UfdrFileType.Image : UfdrFileType.Video;
        GpsData = gpsData;
        MediaFileTime = mediaFileTime;
        FileCreationTime = fileInfo.CreationTime;
    }

    /// <summary>
    /// Only FileInfo changes here. FileType and FileCreationTime still describe the file passed to
    /// the constructor, while File takes size, name and hashes from the new one.
    /// </summary>
    public void UpdateOutputFile(FileInfo fi)
    {
        FileInfo = fi;
    }

    public FileInfo FileInfo { get; private set; }
    public UfdrFileType FileType { get; }
    public GPSData? GpsData { get; }
    public DateTimeOffset? MediaFileTime { get; }
    public DateTimeOffset FileCreationTime { get; }
}
