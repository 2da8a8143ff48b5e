namespace INPUT.Services.ApplicationInsights;

/// <summary>
/// The Application Insights region identifiers; an id is the key a region's instrumentation key is fetched under.
/// </summary>
public static class RegionID
{
    public const string AustraliaEast = nameof(AustraliaEast);
    public const string CanadaEast = nameof(CanadaEast);
    public const string EuropeNorth = nameof(EuropeNorth);
    public const string LatinAmericaEast = nameof(LatinAmericaEast);
    public const string EuropeWest = nameof(EuropeWest);
    public const string UK = nameof(UK);
    public const string USGovDoDIL2 = nameof(USGovDoDIL2);
    public const string USGovDoDIL4 = nameof(USGovDoDIL4);
    public const string EastUS = nameof(EastUS);
    public const string CentralUS = nameof(CentralUS);
    public const string WestUS = nameof(WestUS);
    public const string Staging = nameof(Staging);
    public const string Dev = nameof(Dev);
    public const string Local = nameof(Local);
}
