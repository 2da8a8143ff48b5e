/*
 * Deinterlace choices; Default is the only option that exists.
 */
using INPUT.Lib.Localization;
using INPUT.Lib.Properties;

namespace INPUT.ViewModels.Nodes;

public enum DeinterlaceOptions
{
    Default
}
