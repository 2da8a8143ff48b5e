/*
 * Carries startup arguments and parsed options; the shorter constructors supply an empty argument
 * list and default StartupOptions.
 */
using System;
using System.Collections.Generic;
using INPUT.CommandLine;

namespace INPUT.Utilities
{
    public record AppEventArgs(IReadOnlyList<string> Args, StartupOptions Options)
    {
        public AppEventArgs() : this(Array.Empty<string>(), new StartupOptions())
        {
        }

        public AppEventArgs(IReadOnlyList<string> Args) : this(Args, new StartupOptions())
        {
        }
    }
}
