/*
 * Names four file item fields; each member carries its display text in a Description attribute.
 */
using System.ComponentModel;

namespace INPUT.Lib.Cellebrite.Enumerations;

internal enum FileItemEnum
{
    [Description ("Local Path")]
    LocalPath,

    [Description ("SHA256")]
    Sha256,

    [Description ("MD5")]
    Md5,

    [Description ("Tags")]
    Tags,
}
