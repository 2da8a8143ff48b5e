/*
 * Thin value wrappers over native libavfilter pointers: Filter resolves a filter definition by
 * name, and FilterContext exposes a created filter instance's name and links one of its output
 * pads to another context's input pad.
 */
using Norderio.Ffmpeg.native.avfilter;
using System.Runtime.InteropServices;

namespace Norderio.Ffmpeg.Filters;

public readonly unsafe struct Filter
{
    private nint Pointer {get;init;}
    internal AVFilter* Native => (AVFilter*)Pointer;
    
    public Filter (string name)
    {
        Pointer = (nint)LibAVFilter.avfilter_get_by_name (name);
    }

    public static implicit operator Filter (string name) => new (name);
}

public readonly unsafe struct FilterContext
{
    private nint Pointer {get;init;}

    internal AVFilterContext* Native => (AVFilterContext*)Pointer;
    /// <summary>
    /// Falls back to an empty string when the native name is null.
    /// </summary>
    public string Name =>
        Marshal.PtrToStringUTF8 ((nint)Native->name) is string name 
        ? name
        : string.Empty;
    
    internal FilterContext (AVFilterContext* filter)
    {
        Pointer = (nint)filter;
    }

    public void Link (uint sourcePad, FilterContext dest, uint destPad)
    {
        LibAVFilter.avfilter_link (Native, sourcePad, dest.Native, destPad);
    }
}
