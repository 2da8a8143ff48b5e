/*
 * Carries a subject and its links, named "subject" and "links" in JSON, and can be deconstructed
 * into those two values.
 */
namespace Norderio.Partner.Api.Client.Authentication;

internal sealed record SubjectLinks
{
    public SubjectLinks(string Subject, IReadOnlyList<Link> Links)
    {
        this.Subject = Subject;
        // A null link list becomes an empty array, so Links is not null after construction.
        this.Links = Links ?? Array.Empty<Link>();
    }

    [System.Text.Json.Serialization.JsonPropertyName("subject")]
    public string Subject { get; init; }
    [System.Text.Json.Serialization.JsonPropertyName("links")]
    public IReadOnlyList<Link> Links { get; }

    public void Deconstruct(out string Subject, out IReadOnlyList<Link> Links)
    {
        Subject = this.Subject;
        Links = this.Links;
    }
}
