/*
 * Gives out numbered suffixes for repeated names within a scope that flows with the async context.
 * Start installs a fresh context and returns a handle that clears it. Execute hands the current
 * context to an action and throws if Start wasn't called in this flow.
 */
using INPUT.Lib.Utilities;
using System;
using System.Threading;

namespace INPUT.Lib.Execution;

public class FileNamingContext : IFileNamingContext
{
    private static readonly AsyncLocal<FileNamingContext?> _Contexts = new();

    private readonly System.Collections.Generic.Dictionary<string, int> _Counters = [];
    private readonly System.Threading.Lock _Lock = new();

    private FileNamingContext()
    {
    }
    
    public static IDisposable Start()
    {
        _Contexts.Value = new FileNamingContext();

        return new DisposableCallback(() =>
        {
            _Contexts.Value = null;
        });
    }

    public static void Execute(Action<FileNamingContext> action)
    {
        if (_Contexts.Value is not { } context)
        {
            throw new ArgumentException($"Must call {nameof(FileNamingContext)}.Start before Execute");
        }

        action(context);
    }

    /// <summary>
    /// The first request for a name returns an empty suffix and later ones count up, compared
    /// case-sensitively. For example, "a", "a", "a" give "", " (1)", " (2)".
    /// </summary>
    public string GetCounter(string input)
    {
        using(_Lock.EnterScope())
        {
            if (_Counters.TryGetValue(input, out var counter))
            {
                _Counters[input] = counter + 1;
                return $" ({counter})";
            }

            _Counters[input] = 1;
            return string.Empty;
        }
    }
}
