/*
 * Turns each entry-assembly resource whose name has a "Licenses/" prefix into a license name and
 * text.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using INPUT.Models;

namespace INPUT.ViewModels
{
    public class OpenSourceLicenseService : IOpenSourceLicenseService
    {
        public IEnumerable<OpenSourceLicense> LoadLicenses()
        {
            var assembly = Assembly.GetEntryAssembly();
            // The prefix match ignores case.
            var resources = assembly.GetManifestResourceNames()
                .Where(static x => x.StartsWith("Licenses/", StringComparison.InvariantCultureIgnoreCase));

            foreach (var resource in resources)
            {
                using var stream = assembly.GetManifestResourceStream(resource);
                using var reader = new StreamReader(stream);
                // The first line is the name; the rest, trimmed, is the text.
                var name = reader.ReadLine();
                var license = reader.ReadToEnd().Trim();
                // Loading is lazy, and each stream stays open until enumeration moves on.
                yield return new OpenSourceLicense(name, license);
            }
        }
    }
}
