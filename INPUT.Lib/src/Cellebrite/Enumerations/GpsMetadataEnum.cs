/*
 * Names four GPS metadata fields, where each Description attribute holds exactly the same text as
 * its member name.
 */
using System.ComponentModel;

namespace INPUT.Lib.Cellebrite.Enumerations;

internal enum GpsMetadataEnum
{
    [Description ("GPSLatitudeRef")]
    GPSLatitudeRef,

    [Description ("GPSLatitude")]
    GPSLatitude,

    [Description ("GPSLongitudeRef")]
    GPSLongitudeRef,

    [Description ("GPSLongitude")]
    GPSLongitude,
}
