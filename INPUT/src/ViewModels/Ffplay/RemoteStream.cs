/*
 * Describes a remote media source by its URI, with optional identifiers, header text and duration
 * set through init properties. It deconstructs to the URI alone.
 */
using System;

namespace INPUT.ViewModels.Ffplay;

public record RemoteStream
{
    public Uri Source { get; init; }
    public Guid PartnerId { get; init; }
    public Guid FileId { get; init; }
    public string Headers { get; init; }
    public float Duration { get; init; }

    public RemoteStream(Uri Source)
    {
        this.Source = Source;
    }

    public void Deconstruct(out Uri Source)
    {
        Source = this.Source;
    }
}
