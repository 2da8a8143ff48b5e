/*
 * Three timestamp kinds, numbered 0 to 2 in declaration order: creation, modify, access.
 */
namespace INPUT.Lib.Cellebrite.Enumerations;

internal enum TimestampType
{
    CreationTime,
    ModifyTime,
    AccessTime,
}
