/*
 * Disposable source whose IQueryable Frames build a query that runs only when it is enumerated.
 */
using System;
using System.Linq;

namespace INPUT.Lib.CalreroParser.Parsers.FL4.Models;

internal interface IVaultContext : IDisposable
{
    IQueryable<IVaultFrame> Frames { get; }
}
