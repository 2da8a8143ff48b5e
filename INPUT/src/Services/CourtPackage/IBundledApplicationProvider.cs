/*
 * Contract for locating an application file, returned as a FileInfo.
 */
using System.IO;
using INPUT.ViewModels.CourtProject;

namespace INPUT.Services.CourtPackage;

public interface IBundledApplicationProvider
{
    FileInfo GetApplication();
}
