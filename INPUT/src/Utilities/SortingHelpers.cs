using INPUT.ViewModels.Nodes;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;

namespace INPUT.Utilities;

/// <summary>
/// Digit runs compare by numeric value, so "file2" sorts before "file10", as in Windows Explorer.
/// </summary>
public sealed class WindowsNaturalStringComparer : IComparer<string>
{
    // Use most graceful system equivalent which calls StrCmpLogicalW, like Windows Explorer, not to put numbers at the end.
    public int Compare(string x, string y)
    {
        // A null x sorts first. Returning -1 before checking y means two nulls compare as -1, not
        // 0.
        if (x is null)
            return -1;
        if (y is null)
            return 1;

        return SafeNativeMethods.StrCmpLogicalW(x, y);
    }
}

internal sealed class WindowsNaturalFileInfoNameComparer : IComparer<FileInfo?>
{
    // Use most graceful system equivalent which calls StrCmpLogicalW, like Windows Explorer, not to put numbers at the end.
    public int Compare(FileInfo? x, FileInfo? y)
    {
        if (x is null)
            return -1;
        if (y is null)
            return 1;

        // Only the file names are compared, so files with the same name in different folders
        // compare as equal.
        return SafeNativeMethods.StrCmpLogicalW(x.Name, y.Name);
    }
}

internal sealed class WindowsNaturalInputNodeComparer : IComparer<BaseInputNode?>
{
    // Use most graceful system equivalent which calls StrCmpLogicalW, like Windows Explorer, not to put numbers at the end.
    public int Compare(BaseInputNode? x, BaseInputNode? y)
    {
        if (x is null)
            return -1;
        if (y is null)
            return 1;

        // Nodes are ordered by Name only, with the same numeric-aware rules as file names.
        return SafeNativeMethods.StrCmpLogicalW(x.Name, y.Name);
    }
}
