/*
 * Three file conflict choices; None is the zero default, so an unset value means None.
 */
namespace INPUT.Lib.Execution;

public enum FileConflictStrategy
{
    None,
    MakeUnique,
    Overwrite,
}
