/*
 * Include accepts every file except those whose extension is .scp or .dll, compared
 * case-insensitively.
 */
using INPUT.Lib.Utilities;

namespace INPUT.Lib.CalreroParser;

public class StandardFileFilter : IStandardFileFilter
{
    public bool Include(FileInfo file)
    {
        if (file.Extension.Equals(".scp", StringComparison.OrdinalIgnoreCase))
        {
            return false;
        }

        if (file.Extension.Equals(".dll", StringComparison.OrdinalIgnoreCase))
        {
            return false;
        }

        return true;
    }
}
