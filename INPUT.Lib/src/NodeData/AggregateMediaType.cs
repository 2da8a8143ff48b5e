/*
 * Aggregate media type categories; None is the zero default, so an unset value reads as None.
 */
namespace INPUT.Lib.NodeData;

public enum AggregateMediaType
{
    None,
    AV3,
    Blk,
    ClickIt,
    Cryptovision,
    Fl4,
    Airship,
    Ocularis,
    Baab,
    Synetics,
    Vicon,
    Bvms,
    Media,
    ViewCommander,
    OMC,
    Motorola,
    Panasonic,
    Video,
    Image,
    Data,
}
