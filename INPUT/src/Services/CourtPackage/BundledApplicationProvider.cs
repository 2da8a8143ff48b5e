/*
 * Builds the path to the bundled court executable inside an "app" folder under the application's
 * base directory.
 */
using System.IO;

namespace INPUT.Services.CourtPackage;

public class BundledApplicationProvider : IBundledApplicationProvider
{
    private const string CourtExe = "Investigate Court.exe";

    public FileInfo GetApplication() =>
        new( Path.Combine( Path.Combine( AppContext.BaseDirectory!, "app" ), CourtExe ) );
}
