using System.Diagnostics.CodeAnalysis;

namespace INPUT.Services.ApplicationInsights;

/// <summary>
/// Represents an Application Insights region and its corresponding instrumentation key.
/// </summary>
public class Region
{
    /// <summary>
    /// The region used when neither a saved choice nor the organisation's region code gives one.
    /// </summary>
    public const string DefaultRegionId = RegionID.EastUS;

    /// <summary>
    /// Gets the region identifiers.
    /// </summary>
    public IReadOnlyList<string> Ids { get; }

    /// <summary>
    /// Gets the region name.
    /// </summary>
    public string Name { get; }

    /// <summary>
    /// Determines whether this region is restricted to governmental clouds.
    /// </summary>
    public bool IsGovRegion { get; }

    /// <summary>
    /// Gets or sets the instrumentation key associated with the region.
    /// </summary>
    public string? InstrumentationKey { get; set; }

    /// <summary>
    /// Only non-whitespace keys count, so an empty string, as returned when key retrieval fails,
    /// reads as no key. When true, the compiler treats InstrumentationKey as non-null.
    /// </summary>
    [MemberNotNullWhen(returnValue: true, nameof(InstrumentationKey))]
    public bool HasInstrumentationKey => !string.IsNullOrWhiteSpace(InstrumentationKey);

    /// <summary>
    /// The id list and name must be non-null. A null key leaves the region without a key until one
    /// is assigned.
    /// </summary>
    public Region(IReadOnlyList<string> id, string name, string? instrumentationKey = null, bool isGovRegion = false)
    {
        Ids = id ?? throw new ArgumentNullException(nameof(id));
        Name = name ?? throw new ArgumentNullException(nameof(name));
        InstrumentationKey = instrumentationKey;
        IsGovRegion = isGovRegion;
    }
}
