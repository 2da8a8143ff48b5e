/*
 * Bundles several filter specs into one chain whose single argument joins the children with
 * commas. The composite's own filter name is empty. Its input media types are the union of the
 * children's types.
 */
using System.Text;

namespace Norderio.Ffmpeg.Filters;

public record CompositeFilter(IReadOnlyList<FilterSpecBase> Filters) : FilterSpecBase
{
    /// <summary>
    /// The cast binds this call to the primary constructor, so the array itself becomes the list.
    /// </summary>
    public CompositeFilter(params FilterSpecBase[] filters) : this((IReadOnlyList<FilterSpecBase>)filters) {}

    /// <summary>
    /// ToList takes a snapshot, so the sequence is enumerated once, here.
    /// </summary>
    public CompositeFilter(IEnumerable<FilterSpecBase> filters) : this(filters.ToList()) {}

    public override string Filter => string.Empty;

    protected override IEnumerable<string> Arguments()
    {
        // Each child becomes "name=options", dropping blank parts, so a child with no options
        // yields just its name.
        yield return string.Join(',', Filters.Select(f => string.Join('=', new[] { f.Filter, f.Options }.Where(x => !string.IsNullOrWhiteSpace(x)))));
    }

    /// <summary>
    /// ORs every child's flags together, so an empty list yields default(MediaTypes).
    /// </summary>
    public override MediaTypes Inputs => Filters.Aggregate(default(MediaTypes), (s, v) => s | v.Inputs);

    protected override bool PrintMembers(StringBuilder builder)
    {
        // A separator is added only when the base printed members.
        if (base.PrintMembers(builder))
        {
            builder.Append(", ");
        }
        builder.Append("Filters = ");
        builder.Append(Filters);
        return true;
    }
}
