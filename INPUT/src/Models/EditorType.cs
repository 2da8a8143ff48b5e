/*
 * Lists editor kinds; Default is zero, so an unset value reads as Default.
 */
namespace INPUT.Models;

public enum EditorType
{
    Default,
    TextField,
    DateTime,
    LocationDecimal,
}
