/*
 * Inherits the width converter's formula unchanged, adding no members of its own.
 */
namespace INPUT.Controls;

public class TimelineContentOffsetMultiConverter : TimelineContentWidthMultiConverter
{

}
