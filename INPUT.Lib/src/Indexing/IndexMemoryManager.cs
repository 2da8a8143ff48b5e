/*
 * Keeps loaded indexes in most-recently-used order and unloads older ones once their combined
 * frame counts pass a limit. LoadAsync moves the index to the front under the lock and loads its
 * frames. Shrink then takes the excess indexes off the list under the lock, and Evict unloads them
 * outside the lock.
 */
using System.Collections.Concurrent;
using System.Collections.Immutable;

using Microsoft.Extensions.Caching.Memory;


using INPUT.Lib.Models;
using INPUT.Lib.Models.Framing;

namespace INPUT.Lib.Indexing;

public class IndexMemoryManager : IIndexMemoryManager
{
    public const Int32 CacheSize = 1000_000;

    //
    // Data
    //
    private readonly Lock _Lock = new();

    private readonly LinkedList<IIndex> _Indexes = [];

    public async Task LoadAsync(IIndex index, CancellationToken token)
    {
        using (_Lock.EnterScope())
        {
            while (_Indexes.Remove(index)) ;
            _Indexes.AddFirst(index);
        }

        await index.LoadFramesAsync(token).ConfigureAwait(false);
        await Evict(token).ConfigureAwait(false);
    }

    private async Task Evict(CancellationToken token)
    {
        List<IIndex> list = Shrink();
        foreach (IIndex? item in list)
        {
            token.ThrowIfCancellationRequested();
            await item.UnloadFramesAsync(token).ConfigureAwait(false);
        }
    }

    private List<IIndex> Shrink()
    {
        using (_Lock.EnterScope())
        {
            UInt32 count = 0;
            List<IIndex> shrink = [];
            LinkedListNode<IIndex>? node = _Indexes.First;
            while (node is not null)
            {
                LinkedListNode<IIndex>? next = node.Next;
                try
                {
                    count += (UInt32)node.Value.Count;
                    // The running total includes nodes already taken off the list, and the front
                    // index is always kept. For example, counts of 600k, 300k, 200k and 50k keep
                    // the first two and remove the last two. The finally block still advances node
                    // when continue runs.
                    if (node == _Indexes.First || count < CacheSize) continue;
                    shrink.Add(node.Value);
                    _Indexes.Remove(node);
                }
                finally
                {
                    node = next;
                }
            }
            return shrink;
        }
    }
}
