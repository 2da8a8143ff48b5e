/*
 * Supplies a counter string for a given input string when naming files.
 */
namespace INPUT.Lib.Execution;

public interface IFileNamingContext
{
    string GetCounter (string input);
}
