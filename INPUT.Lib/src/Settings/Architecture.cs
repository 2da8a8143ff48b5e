/*
 * Internal enum of processor architectures; Any is the default zero value.
 */
namespace INPUT.Lib.Settings;

enum Architecture
{
    Any,
    x86,
    x64
}
