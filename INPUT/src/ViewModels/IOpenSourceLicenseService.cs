/*
 * Loads open-source license entries as an enumerable sequence.
 */
using System.Collections.Generic;
using INPUT.Models;

namespace INPUT.ViewModels;

public interface IOpenSourceLicenseService
{
    IEnumerable<OpenSourceLicense> LoadLicenses();
}
